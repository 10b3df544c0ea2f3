/*
 * Moves platform callbacks onto the frame loop. The PlatformOn methods record an event name and
 * argument in two locked lists. Update forwards them in order to gameplatform Lua functions once
 * at least 30 frames have run since the app last regained focus. Pausing halts that count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mhgj2UCAndroidGamePlatform : MonoBehaviour 
{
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
            // -1 keeps Update from counting, so nothing is dispatched while paused, even if events
            // arrive.
            this.m_FocuseFrame = -1;
        }
    }
    
    public void OnApplicationFocus( bool bFocus )
    {
        if( bFocus ){
            // Resetting to 0 restarts the 30-frame wait on every focus gain.
            this.m_FocuseFrame = 0;
        }
    }
    
    void Update()
    {
        if( m_FocuseFrame >= 0 ){
            ++m_FocuseFrame;
        }
       
        lock( m_Locker ){

            // Both conditions are needed: an empty queue skips the copy, and a counter below 30
            // leaves events queued for later frames.
            if( m_FocuseFrame >= 30 && m_Event.Count > 0 )
            {
                List<string> vEvent = new List<string>( m_Event );
                List<string> vParam = new List<string>( m_Param );
                m_Event.Clear();
                m_Param.Clear();

                // The batch is already cleared, so it is lost when GetInstance returns null.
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
