/*
 * Routes platform events to Lua immediately. Each handler fetches the LuaProxy, requires the
 * gameplatform module and calls the function named for its event, forwarding the result string.
 * Login, logout, account switch, quick registration, payment and platform-center entry are all
 * handled this way, without a queue or lock, so delivery happens on the calling thread.
 */
using UnityEngine;
using AOT;

public class MhgjHMiOSGamePlatform : MonoBehaviour 
{
    public void PlatformOnLogin( string sResult ) 
    {
        LuaProxy pLuaProxy = LuaProxy.GetInstance();
        // If no proxy exists, the result is silently discarded.
        if( pLuaProxy != null )
        {
            pLuaProxy.Require( "gameplatform" );
            pLuaProxy.CallFunction( "gameplatform.OnLogin", sResult );
        }
    }

    public void PlatformOnLogout( string sResult ) 
    {
        LuaProxy pLuaProxy = LuaProxy.GetInstance();
        if( pLuaProxy != null )
        {
            pLuaProxy.Require( "gameplatform" );
            pLuaProxy.CallFunction( "gameplatform.OnLogout", sResult );
        }
    }
    
    public void PlatformOnSwitchAccount( string sResult ) 
    {
        LuaProxy pLuaProxy = LuaProxy.GetInstance();
        if( pLuaProxy != null )
        {
            pLuaProxy.Require( "gameplatform" );
            pLuaProxy.CallFunction( "gameplatform.OnSwitchAccount", sResult );
        }
    }

    public void PlatformOnQuickReg( string sResult ) 
    {
        LuaProxy pLuaProxy = LuaProxy.GetInstance();
        if( pLuaProxy != null )
        {
            pLuaProxy.Require( "gameplatform" );
            pLuaProxy.CallFunction( "gameplatform.OnQuickReg", sResult );
        }
    }
    
    public void PlatformOnPay( string sResult ) 
    {
        LuaProxy pLuaProxy = LuaProxy.GetInstance();
        if( pLuaProxy != null )
        {
            pLuaProxy.Require( "gameplatform" );
            pLuaProxy.CallFunction( "gameplatform.OnPay", sResult );
        }
    }
    
    public void PlatformOnGotoMyPlatformCenter()
    {
        LuaProxy pLuaProxy = LuaProxy.GetInstance();
        if( pLuaProxy != null )
        {
            // Logs the entry, then calls the Lua function with no arguments, since this callback
            // has no result string.
            Debug.Log( "PlatformOnGotoMyPlatformCenter" );
            pLuaProxy.Require( "gameplatform" );
            pLuaProxy.CallFunction( "gameplatform.OnGotoMyPlatformCenter" );
        }
    }
}
