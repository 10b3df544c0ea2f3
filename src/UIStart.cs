/*
 * Awake stores the instance and the real-time start, and IsStartEnd is true once m_ShowTime
 * seconds have passed; for a start at 3.2 s it is true from 4.2 s.
 */
using UnityEngine;

/// <summary>
/// 开始界面: the start screen, shown for m_ShowTime seconds.
/// </summary>
public class UIStart : MonoBehaviour
{
    public float m_ShowTime = 1.0f;
    public float m_StartTime = -1f;

    public static UIStart m_Instance = null;

    public static UIStart GetInstance()
    {
        return m_Instance;
    }

    public void Awake()
    {
        m_Instance = this;
        m_StartTime = Time.realtimeSinceStartup;
        DebugView.Log("start screen");
    }

    public bool IsStartEnd()
    {
        return Time.realtimeSinceStartup - m_StartTime >= m_ShowTime;
    }
}
