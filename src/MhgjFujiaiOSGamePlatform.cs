/*
 * Delivers login, logout, account-switch, quick-registration and payment results directly to Lua.
 * Each method gets the LuaProxy, requires gameplatform and calls the function named for its event
 * with the result string. No state is held between calls.
 */
using UnityEngine;
using AOT;

public class MhgjFujiaiOSGamePlatform : MonoBehaviour 
{
    public void PlatformOnLogin( string sResult ) 
    {
        LuaProxy pLuaProxy = LuaProxy.GetInstance();
        // Without a proxy instance the call is skipped and the result is lost.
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
			// Require comes before each call, so every handler works regardless of which one fires
			// first.
			pLuaProxy.Require( "gameplatform" );
            pLuaProxy.CallFunction( "gameplatform.OnPay", sResult );
        }
    }
}
