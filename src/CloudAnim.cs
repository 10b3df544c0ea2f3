/*
 * Moves its object's local x by a fixed step each frame. Type 0 wraps back to a start point at the
 * end, and type 1 bounces between two points. The step is per frame and not scaled by time, so the
 * apparent speed follows the frame rate.
 */
using UnityEngine;

public class CloudAnim : MonoBehaviour {
    public int   m_Type;
    public float m_Speed = 0.2f;
    public float m_StartX = -640f;
    public float m_DistX = 640.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 v = this.transform.localPosition;
        // Type 0 wraps. With m_Speed 0.2, start -640 and end 640, x climbs by 0.2 each frame until
        // it reaches 640, then jumps to -640. With a negative speed the test flips and x moves
        // left until it passes m_DistX. Any other m_Type leaves the position as it is.
        if (m_Type == 0)
        {
            if (m_Speed > 0)
            {
                if (v.x < m_DistX)
                {
                    v.x += m_Speed;
                }
                else
                {
                    v.x = m_StartX;
                }
            }
            else
            {
                if (v.x > m_DistX)
                {
                    v.x += m_Speed;
                }
                else
                {
                    v.x = m_StartX;
                }
            }
        }else if (m_Type == 1)
        {
            if (m_Speed > 0)
            {
                if (v.x < m_DistX)
                {
                    v.x += m_Speed;
                }
                else
                {
                    // Type 1 bounces. At the end the speed sign flips and start and end swap, so
                    // later frames head back toward the old start. The frame that turns around
                    // does not move x.
                    m_Speed = -m_Speed;
                    float t = m_StartX;
                    m_StartX = m_DistX;
                    m_DistX = t;
                }
            }
            else
            {
                if (v.x > m_DistX)
                {
                    v.x += m_Speed;
                }
                else
                {
                    m_Speed = -m_Speed;
                    float t = m_StartX;
                    m_StartX = m_DistX;
                    m_DistX = t;
                }
            }            
        }
        this.transform.localPosition = v;
	}
}
