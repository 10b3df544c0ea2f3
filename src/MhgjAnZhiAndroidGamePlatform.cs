/*
 * Queues platform callbacks and hands them to Lua from Update. The PlatformOn methods append event
 * names and arguments under m_Locker. Update flushes the whole batch in order to gameplatform
 * functions once 30 frames have passed since focus returned and the proxy reports IsLoadAll.
 */
using UnityEngine;
using System.Collections.Generic;

public class MhgjAnZhiAndroidGamePlatform : MonoBehaviour 
{
    /// <summary>
    /// -1 while paused; otherwise it counts Updates since focus came back, or since start.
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
    
    void Update()
    {
        if( m_FocuseFrame >= 0 ){
            ++m_FocuseFrame;
        }
       
        lock( m_Locker ){

            if( m_FocuseFrame >= 30 && m_Event.Count > 0 )
            {
                LuaProxy pLuaProxy = LuaProxy.GetInstance();
                // Clearing happens only inside this branch. Events therefore wait in the queue
                // until a proxy exists and IsLoadAll is true, and this is rechecked every frame.
                if( pLuaProxy != null && pLuaProxy.IsLoadAll() )
                {
                    // Because the loop runs over copies, a reentrant PlatformOn* call from a Lua
                    // handler lands in the cleared lists for the next flush.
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
