/*
 * Passes platform login, logout, account-switch, quick-registration and payment results straight
 * into Lua. Each method fetches the LuaProxy instance and calls the gameplatform function named
 * after its event, passing the result string unchanged. Nothing is queued or stored, so each call
 * runs at once on the calling thread.
 */
using UnityEngine;
using AOT;

public class GuajiiToolsiOSGamePlatform : MonoBehaviour 
{
    public void PlatformOnLogin( string sResult ) 
    {
        LuaProxy pLuaProxy = LuaProxy.GetInstance();
        // With no proxy instance the result is dropped and is not retried.
        if( pLuaProxy != null )
        {
            // Requiring the module in every handler means none of them depends on another having
            // run first.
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
}
