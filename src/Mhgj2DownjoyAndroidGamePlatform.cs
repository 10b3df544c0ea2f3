/*
 * Queues platform callbacks and replays them into Lua from Update. Each PlatformOn method appends
 * an event name and its argument under m_Locker. Once 30 frames have passed since focus returned,
 * Update copies and clears the queue and calls gameplatform.<event> for each entry in arrival
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mhgj2DownjoyAndroidGamePlatform : MonoBehaviour 
{
    /// <summary>
    /// Counts Updates since focus returned; -1 while paused stops the count and blocks dispatch.
    /// </summary>
    private int m_FocuseFrame;
    /// <summary>
    /// m_Event and m_Param are parallel queues: index i in each forms one call, so every enqueue
    /// adds to both.
    /// </summary>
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

            // Example: focus returns and the counter is set to 0; the 30th Update lifts it to 30
            // and the batch fires.
            if( m_FocuseFrame >= 30 && m_Event.Count > 0 )
            {
                List<string> vEvent = new List<string>( m_Event );
                List<string> vParam = new List<string>( m_Param );
                m_Event.Clear();
                m_Param.Clear();

                // The queues are already cleared here, so a null proxy discards the batch.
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
