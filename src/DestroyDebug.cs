/*
 * Every 30 frames this re-reads the game object's string form and caches it; if that read throws,
 * it logs an error using the last cached name.
 */
using System;
using UnityEngine;

public class DestroyDebug : MonoBehaviour
{
    public string m_ObjectName;
    public int m_FrameCount;

	public void Awake( ){
        m_ObjectName = gameObject.ToString( );
	}
	
	public void Update() {
		m_FrameCount++;
		// The counter starts at zero, so the check runs on frames 30, 60, 90 and so on.
		if( m_FrameCount % 30 == 0 )
		{
            try
            {
                m_ObjectName = gameObject.ToString( );
            }
            catch( Exception )
            {
                DebugView.LogError( "Destroy Debug:"+m_ObjectName +" can not delete" );
            }
			
		}
	}
}
