/*
 * Each frame, sets the parent UIRoot's fixed manualHeight so that a 1136x640 design area stays
 * fully visible. On screens narrower than that ratio the height grows; on other screens it stays
 * 640.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
[ExecuteInEditMode]
public class FixSize : MonoBehaviour
{
    public UIRoot m_UIRoot;
    public int m_AcceptRatioWidth = 1136;
    public int m_AcceptRatioHeight = 640;

    void Start()
    {
        m_UIRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        m_UIRoot.scalingStyle = UIRoot.Scaling.FixedSize;
        Update();
    }

    void Update()
    {
        float w_Ratio = m_AcceptRatioWidth * 1f / m_AcceptRatioHeight;
        float s_Ratio = Screen.width * 1f / Screen.height;
        if (w_Ratio > s_Ratio)
        {
            // Example: a 1024x768 screen gives s_Ratio 1.333, so manualHeight = floor(1136 /
            // 1.333) = 852.
            m_UIRoot.manualHeight = Mathf.FloorToInt(m_AcceptRatioWidth / s_Ratio);
        }
        else
        {
            m_UIRoot.manualHeight = m_AcceptRatioHeight;
        }
    }
}
