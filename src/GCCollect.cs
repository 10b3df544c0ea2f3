/*
 * Forces a full garbage collection each time Time.frameCount crosses a multiple of
 * m_FrameCountPerCollect, checked on fixed steps. A value of zero or less turns it off.
 */
using UnityEngine;

public class GCCollect : MonoBehaviour
{
    public int m_FrameCountPerCollect = 60;
    public int m_CollectCnt;

    void FixedUpdate()
    {
        if (m_FrameCountPerCollect <= 0)
        {
            return;
        }
        // With 60, w_Cnt reaches 1 at frame 60, which triggers one collection, then reaches 2 at
        // frame 120.
        int w_Cnt = Time.frameCount / m_FrameCountPerCollect;
        if (m_FrameCountPerCollect > 0 && w_Cnt > m_CollectCnt)
        {
            m_CollectCnt = w_Cnt;
            System.GC.Collect();
        }
    }
}
