/*
 * Plays a short frame-by-frame eye animation, started by a click or at random after an idle delay.
 * A static counter shared by all instances limits how many random plays run at once. A play steps
 * m_CurIdx through m_Frame and holds each frame for its count in m_FrameCount. Frames up to the
 * current index stay shown, so they build up. The shared counter drops when a play ends or when
 * the object is destroyed mid-play.
 */
using UnityEngine;
using System.Collections.Generic;

public class EyeAnim : MonoBehaviour {
    /// <summary>
    /// Shared by every EyeAnim: the number of plays in progress, checked against m_MaxAnim only
    /// before a random start.
    /// </summary>
    public static int m_AnimAmount = 0;
    public static int m_MaxAnim = 2;
    /// <summary>
    /// Hold counts in updates, one per frame. They are copied into m_TempFrameCount at each start
    /// so these values stay intact. The array is indexed by m_CurIdx, so it needs at least as many
    /// entries as m_Frame.
    /// </summary>
    public int[] m_FrameCount = new int[3] { 2, 3, 2 };    
    public GameObject[] m_Frame;
    /// <summary>
    /// -1 means idle; IsPlaying counts any index inside m_Frame as playing.
    /// </summary>
    public int m_CurIdx = -1;
    public List<int> m_TempFrameCount;
    public int m_AnimRatio = 5;
    public float m_PlayHZ = 5.0f;
    public float m_LastPlayTime = 0;
	// Use this for initialization
	void Start () {
        m_LastPlayTime = Time.realtimeSinceStartup;
        UIEventListener.Get(this.gameObject).onClick = OnClickRole;
	}
    public void OnClickRole(GameObject go)
    {
        // A click starts a play without checking m_MaxAnim, so clicks can push m_AnimAmount past
        // it.
        if (!IsPlaying())
        {
            m_AnimRatio = 5;
            m_CurIdx = 0;
            m_TempFrameCount = new List<int>(m_FrameCount);
            m_AnimAmount++;
        }
    }
	// Update is called once per frame
	void Update () {
        if (IsPlaying())
        {
            for (int i = 0; i < m_Frame.Length; i++)
            {
                if (i <= m_CurIdx)
                {
                    m_Frame[i].SetActive(true);
                }
                else
                {
                    m_Frame[i].SetActive(false);
                }
            }
            // With counts {2,3,2}, frame 0 holds for 2 updates, frame 1 for 3 and frame 2 for 2.
            // The play lasts 7 updates, then m_CurIdx reaches 3 and resets to -1.
            m_TempFrameCount[m_CurIdx]--;
            if (m_TempFrameCount[m_CurIdx] < 1)
            {
                m_CurIdx++;
            }
            if (m_CurIdx >= m_Frame.Length)
            {
                m_CurIdx = -1;
                m_LastPlayTime = Time.realtimeSinceStartup;
                m_AnimAmount--;
            }
        }
        else
        {
            for (int i = 0; i < m_Frame.Length; i++)
            {
                m_Frame[i].SetActive(false);
            }
            // Once m_PlayHZ seconds pass idle, each update rolls Random.Range(1,100), an int from
            // 1 to 99. At ratio 5 about 4 rolls in 99 succeed. A failed roll adds 0 or 1 to the
            // ratio and restarts the wait, so the odds grow after each miss.
            if (Time.realtimeSinceStartup - m_LastPlayTime > m_PlayHZ)
            {
                if (Random.Range(1, 100) < m_AnimRatio && m_AnimAmount < m_MaxAnim)
                {
                    m_AnimRatio = 5;
                    m_CurIdx = 0;
                    m_TempFrameCount = new List<int>(m_FrameCount);
                    m_AnimAmount++;
                }
                else
                {
                    m_AnimRatio += Random.Range(0, 2);
                    m_LastPlayTime = Time.realtimeSinceStartup;
                }
            }
        }
	}
    void OnDestroy()
    {
        // An eye destroyed while playing gives its slot back.
        if (IsPlaying())
        {
            m_AnimAmount--;
        }
    }
    bool IsPlaying()
    {
        return (m_Frame != null && m_CurIdx >= 0 && m_CurIdx < m_Frame.Length);
    }
}
