/*
 * Uses the same scheme as FixSize, but for a portrait 640x960 design and the FixedSizeOnMobiles
 * style. The height rises above 960 only when the screen is narrower than 640:960.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
[ExecuteInEditMode]
public class FixSize2 : MonoBehaviour
{
    public UIRoot m_UIRoot;
    public int m_AcceptRatioWidth = 640;
    public int m_ManualHeight = 960;

    void Start()
    {
        m_UIRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        m_UIRoot.scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
        Update();
    }

    void Update()
    {
        float w_Ratio = m_AcceptRatioWidth * 1f / m_ManualHeight;
        float s_Ratio = Screen.width * 1f / Screen.height;
        if (w_Ratio > s_Ratio)
        {
            // Example: a 480x960 screen gives s_Ratio 0.5, so manualHeight = 640 / 0.5 = 1280.
            m_UIRoot.manualHeight = Mathf.FloorToInt(m_AcceptRatioWidth / s_Ratio);
        }
        else
        {
            m_UIRoot.manualHeight = m_ManualHeight;
        }
    }
}
