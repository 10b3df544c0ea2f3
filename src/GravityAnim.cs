/*
 * Nudges its object by device tilt. Each frame it adds the accelerometer x and y, scaled by 8 and
 * a random factor, to the local position. It then clamps the result within 10 units of the
 * position captured in Start.
 */
using UnityEngine;

public class GravityAnim : MonoBehaviour {
    public Vector3 m_NormalPos;
	// Use this for initialization
	void Start () {
        m_NormalPos = this.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
        float nOffsetX = Input.acceleration.x * 8.0f * Random.Range(0.1f, 1.0f);
        float nOffsetY = Input.acceleration.y * 8.0f * Random.Range(0.1f, 1.0f);
        Vector3 v = this.transform.localPosition;
        v.x += nOffsetX;
        // With acceleration x of 0.5 the step is between 0.4 and 4 units. Once the sum passes
        // normal x plus 10, x is pinned there.
        if (v.x - m_NormalPos.x > 10.0f)
        {
            v.x = 10.0f + m_NormalPos.x;
        }
        if (v.x - m_NormalPos.x < -10.0f)
        {
            v.x = -10.0f + m_NormalPos.x;
        }
        v.y += nOffsetY;
        if (v.y - m_NormalPos.y > 10.0f)
        {
            v.y = 10.0f + m_NormalPos.y;
        }
        if (v.y - m_NormalPos.y < -10.0f)
        {
            v.y = -10.0f + m_NormalPos.y;
        }
        this.transform.localPosition = v;
	}
}
