/*
 * Buffers platform callbacks and replays them to Lua on Update. Event names and arguments sit in
 * two lists guarded by m_Locker. A frame counter, reset by focus and frozen by pause, delays
 * delivery for 30 frames, and the batch is taken only when the proxy exists and IsLoadAll is true.
 * Debug output is logged directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class MhgjGfanAndroidGamePlatform : MonoBehaviour 
{
    /// <summary>
    /// -1 blocks dispatch while paused; non-negative values count Updates.
    /// </summary>
    private int m_FocuseFrame;
    private List<string> m_Event = new List<string>();
    private List<string> m_Param = new List<string>();
    private object m_Locker = new object();

    public void PlatformOnLogin( string sResult ) 
    {
        lock( m_Locker ){
            m_Event.Add( "OnLogin" );
            m_Param.Add( sResult );
        }
    }

    public void PlatformOnLogout( string sResult ) 
    {
        lock( m_Locker ){
            m_Event.Add( "OnLogout" );
            m_Param.Add( sResult );
        }
    }
    
    public void PlatformOnSwitchAccount( string sResult ) 
    {
        lock( m_Locker ){
            m_Event.Add( "OnSwitchAccount" );
            m_Param.Add( sResult );
        }
    }
    
    public void PlatformOnGotoMyPlatformCenter()
    {
        lock( m_Locker ){
            m_Event.Add( "OnGotoMyPlatformCenter" );
            m_Param.Add( string.Empty );
        }
    }
    
    public void OnApplicationPause( bool bPause )
    {
        if( bPause ){
            this.m_FocuseFrame = -1;
        }
    }
    
    public void OnApplicationFocus( bool bFocus )
    {
        if( bFocus ){
            this.m_FocuseFrame = 0;
        }
    }

	public void PlatformOnDebugCode( string sResult ) 
	{
		Debug.Log( sResult );
	}
    
    void Update()
    {
        if( m_FocuseFrame >= 0 ){
            ++m_FocuseFrame;
        }
       
        lock( m_Locker ){

            // Taking the lock before the check stops enqueuers from adding between the test and
            // the clear.
            if( m_FocuseFrame >= 30 && m_Event.Count > 0 )
            {
                LuaProxy pLuaProxy = LuaProxy.GetInstance();
                // If this check fails, the queue stays intact for a retry next frame.
                if( pLuaProxy != null && pLuaProxy.IsLoadAll() )
                {
                    // The loop iterates copies, so reentrant PlatformOn* calls from Lua go to the
                    // next batch.
                    List<string> vEvent = new List<string>( m_Event );
                    List<string> vParam = new List<string>( m_Param );
                    m_Event.Clear();
                    m_Param.Clear();
                    pLuaProxy.Require( "gameplatform" );
                    for( int i = 0; i < vEvent.Count; ++i ){
                        string sEvent = vEvent[i];
                        pLuaProxy.CallFunction( "gameplatform." + sEvent, vParam[i] );
                    }
                }
            }
           
        }
    }
}
