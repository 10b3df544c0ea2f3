/*
 * Buffers login, logout, account-switch and platform-center callbacks and delivers them to Lua on
 * the Update loop. The enqueuers and Update share two index-paired lists guarded by m_Locker.
 * Pause and focus messages gate delivery through a frame counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mhgj2QihooAndroidGamePlatform : MonoBehaviour 
{
    /// <summary>
    /// Starts at 0, so the first flush can happen on the 30th Update after load.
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
            // The empty string keeps m_Param the same length as m_Event.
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

            if( m_FocuseFrame >= 30 && m_Event.Count > 0 )
            {
                // The loop runs over copies while the reentrant lock is held. If a Lua handler
                // calls PlatformOn* on this thread, it adds to the emptied lists for a later frame
                // instead of changing the list being walked.
                List<string> vEvent = new List<string>( m_Event );
                List<string> vParam = new List<string>( m_Param );
                m_Event.Clear();
                m_Param.Clear();

                LuaProxy pLuaProxy = LuaProxy.GetInstance();
                if( pLuaProxy != null )
                {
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
