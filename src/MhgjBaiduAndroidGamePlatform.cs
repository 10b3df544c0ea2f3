/*
 * Defers platform callbacks to the frame loop. The PlatformOn methods push an event name and
 * argument onto m_Event and m_Param under m_Locker. After 30 frames of focus, and only once the
 * proxy reports IsLoadAll, Update copies, clears and replays the batch to gameplatform Lua
 * functions in order. The error and debug callbacks bypass the queue and only log.
 */
using UnityEngine;
using System.Collections.Generic;

public class MhgjBaiduAndroidGamePlatform : MonoBehaviour 
{
    /// <summary>
    /// The initial 0 lets counting begin at startup without a focus message.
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
            // The empty argument keeps the two lists index-aligned.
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
    
    void Update()
    {
        if( m_FocuseFrame >= 0 ){
            ++m_FocuseFrame;
        }
       
        lock( m_Locker ){

            // Example: focus returns with the counter at 0; after 30 Updates the batch may fire,
            // but only if the proxy is fully loaded.
            if( m_FocuseFrame >= 30 && m_Event.Count > 0 )
            {
                LuaProxy pLuaProxy = LuaProxy.GetInstance();
                // While this check fails the lists are untouched, so events accumulate and are
                // retried next frame.
                if( pLuaProxy != null && pLuaProxy.IsLoadAll() )
                {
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

	public void PlatformOnErrorCode( string sResult ) 
	{
		Debug.Log( sResult );
	}

	public void PlatformOnDebugCode( string sResult ) 
	{
		Debug.Log( sResult );
	}
}
