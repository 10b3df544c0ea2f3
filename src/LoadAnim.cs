/*
 * Drives a loading indicator. Every frame it shows the next object in m_Anim and hides the
 * previous one. It also slides itself right of its start position by the slider value times
 * m_MoveDist.
 */
using UnityEngine;

public class LoadAnim : MonoBehaviour {
    public UISlider m_Slider;
    public GameObject[] m_Anim;
    public int m_Cur;
    public Vector3 m_OrgPosition;
    public int m_MoveDist = 400;
	// Use this for initialization
	void Start () {
        m_OrgPosition = this.gameObject.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
        int nCount = m_Anim.Length;
        m_Anim[m_Cur].SetActive(false);
        m_Cur++;
        if (m_Cur >= nCount)
        {
            m_Cur = 0;
        }
        m_Anim[m_Cur].SetActive(true);

        // A slider value of 0.5 with m_MoveDist 400 puts the object 200 units right of its start.
        float fMove = m_Slider.value * m_MoveDist;
        Vector3 pos = m_OrgPosition;
        pos.x += fMove;
        this.gameObject.transform.localPosition = pos;
	}
}
