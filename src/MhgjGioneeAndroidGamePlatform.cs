/*
 * Queues platform callbacks and replays them into Lua from Update. Each PlatformOn method records
 * an event name and argument in two lists under m_Locker. Once 30 frames have passed since focus
 * returned, Update copies and clears the lists and calls gameplatform.<event> for each entry in
 * arrival order.
 */
using UnityEngine;
using System.Collections.Generic;

public class MhgjGioneeAndroidGamePlatform : MonoBehaviour 
{
    /// <summary>
    /// -1 while paused; otherwise it holds the number of Updates since focus returned, starting
    /// from 0 at load.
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
            // The empty string keeps m_Param as long as m_Event.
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

            // Example: after a pause and a focus gain the counter runs 0, 1, … 30, and the flush
            // happens on the 30th Update.
            if( m_FocuseFrame >= 30 && m_Event.Count > 0 )
            {
                // The copy and clear run before the proxy check, so with no proxy the batch is
                // dropped.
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
