/*
 * Registers its object as UICamera's generic event handler, so it also receives press and drag
 * events. On high-end devices it draws touch feedback: a one-shot click effect on release, and a
 * single particle trail that follows drags. Both go under the ClickCamera object and are placed in
 * a 640x1136 space centered on the origin. The trail and its counter are static, so every instance
 * shares one trail.
 */
using UnityEngine;

public class GameEventHander:MonoBehaviour {

    private static GameObject s_DragObj = null;

    private static int s_Count = 0;
    private static ParticleSystem s_Particle;

    void Start()
    {
        UICamera.genericEventHandler = this.gameObject;
    }

    void Update () {
	
	}

    private void OnPress(object arg)
    {
        if(!DeviceInfo.IsHighEnd())
        {
            return;
        }
        // Resetting the counter here means the trail only starts emitting from the third drag
        // event after each press.
        s_Count = 0;
        Vector3 screenPos = new Vector3();
        // Maps touch pixels into that space: the screen center becomes (0, 0), the right edge x =
        // 320, and the top edge y = 568.
        screenPos.x = UICamera.currentTouch.pos.x / Screen.width * 640 - 320;
        screenPos.y = UICamera.currentTouch.pos.y / Screen.height * 1136 - 568;
        screenPos.z = 0;
        bool bPress = (bool)arg;
        if (bPress)
        {
            if (s_DragObj != null)
            {
                s_DragObj.transform.localPosition = screenPos;
                // OnDrag assigns s_Particle together with s_DragObj, so it is set here. Emission
                // stays off until a drag builds up again.
                s_Particle.emissionRate = 0;
            }
        }
        else
        {
            // A release stops the drag trail too.
            if (s_DragObj != null)
            {
                s_Particle.emissionRate = 0;
            }
            GameObject TempClick = ResourceManager.Instantiate("Loading/Prefabs/Effect/Scenes/UI_pinmudianji", "click") as GameObject;
            GameObject parent = GameObject.Find("ClickCamera");
            ResourceManager.AddChild(parent, TempClick);
            GameObject.Destroy(TempClick, 2f);
            TempClick.transform.localPosition = screenPos;
        }
    }

    private void OnDrag(object arg)
    {
        if (!DeviceInfo.IsHighEnd())
        {
            return;
        }
        s_Count++;
        Vector3 screenPos = new Vector3();
        screenPos.x = UICamera.currentTouch.pos.x / Screen.width * 640 - 320;
        screenPos.y = UICamera.currentTouch.pos.y / Screen.height * 1136 - 568;
        screenPos.z = 0;
        if (s_DragObj == null)
        {
            s_DragObj = ResourceManager.Instantiate("Loading/Prefabs/Effect/Scenes/UI_pinmudianji_01", "clickDrag") as GameObject;
            GameObject parent = GameObject.Find("ClickCamera");
            ResourceManager.AddChild(parent, s_DragObj);
            s_Particle = s_DragObj.GetComponent<ParticleSystem>(); 
            s_DragObj.transform.localPosition = screenPos;
            s_Particle.emissionRate = 0;
        }
        s_DragObj.transform.localPosition = screenPos;
        if (s_Count > 2)
        {
            s_Particle.emissionRate = 30;
        }
    }
}
