// Stand-in for the NGUI plugin (outside code): the widgets, event listener and delegate lists the scripts use.
// UICamera.Notify is how the host sends an input event, as NGUI's camera does for a touch.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

    /// <summary>
    /// This stub only holds the settings, while NGUI's UIRoot also rescales its transform to fit
    /// the screen.
    /// </summary>
    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;
}

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static List<UICamera> list = new List<UICamera>();
    public static GameObject genericEventHandler;
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    void Awake() { list.Add(this); }
    void OnDestroy() { list.Remove(this); }

    // Sends the event to the object and a copy to the generic handler.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        // NGUI sends nothing unless go is active in the hierarchy; this stub sends to any go that
        // is not null, and to the generic handler even when go is null.
        if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        if (genericEventHandler != null && genericEventHandler != go)
            genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput selection;

    public bool selected;
}

public class UISlider : MonoBehaviour
{
    /// <summary>
    /// This is a plain field, unlike NGUI, whose setter clamps the value to 0..1, redraws the
    /// slider and runs onChange.
    /// </summary>
    public float value;
}

public class UISpriteData
{
    public string name;
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UILabel : MonoBehaviour
{
    public Font trueTypeFont;
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public OnInitializeItem onInitializeItem;

    // Lays the children out again and asks for the content of each.
    public void WrapContent()
    {
        // This stub moves no child, unlike NGUI, which repositions the children as the view
        // scrolls; both indexes passed here are the child's order: 0, 1, 2.
        int i = 0;
        foreach (Transform child in transform)
        {
            if (onInitializeItem != null) onInitializeItem(child.gameObject, i, i);
            i++;
        }
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private Callback m_Callback;

    public EventDelegate(Callback call) { m_Callback = call; }

    public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.m_Callback();
    }
}

// Receives the messages NGUI sends to an object and passes each to its delegate.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public FloatDelegate onScroll;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;
    public KeyCodeDelegate onKey;

    void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }
    void OnKey(KeyCode key) { if (onKey != null) onKey(gameObject, key); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
