/*
 * Queues platform callbacks and delivers them to Lua from Update. The PlatformOn methods add an
 * event name and argument to two lists under m_Locker. Update waits until 30 frames have passed
 * since focus returned and the proxy reports IsLoadAll, then copies, clears and replays the batch
 * in arrival order. The debug callback only logs.
 */
using UnityEngine;
using System.Collections.Generic;

public class MhgjKDAndroidGamePlatform : MonoBehaviour 
{
    /// <summary>
    /// Paused: -1, which stops counting; focused: counts up from 0 each Update.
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
            // Keeps m_Param aligned with m_Event for a callback that has no argument.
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

            if( m_FocuseFrame >= 30 && m_Event.Count > 0 )
            {
                LuaProxy pLuaProxy = LuaProxy.GetInstance();
                // If this check fails nothing is cleared, so queued events persist and are retried
                // next frame.
                if( pLuaProxy != null && pLuaProxy.IsLoadAll() )
                {
                    // Because the loop iterates copies, a reentrant enqueue from a Lua handler
                    // goes to the next batch instead of into the list being looped over.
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
