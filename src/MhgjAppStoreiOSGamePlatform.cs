/*
 * Forwards platform results to Lua as soon as they arrive. Login, logout, account switch, quick
 * registration, payment and platform-center entry each look up the LuaProxy and call the matching
 * gameplatform function. There is no queue, lock or shared state, so delivery happens on the
 * calling thread and is skipped silently when there is no proxy.
 */
using UnityEngine;
using AOT;

public class MhgjAppStoreiOSGamePlatform : MonoBehaviour 
{
    public void PlatformOnLogin( string sResult ) 
    {
        LuaProxy pLuaProxy = LuaProxy.GetInstance();
        // A null proxy means the result is dropped.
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
            // Only this handler logs, and it calls the Lua function with no argument because it
            // has no result string.
            Debug.Log( "PlatformOnGotoMyPlatformCenter" );
            pLuaProxy.Require( "gameplatform" );
            pLuaProxy.CallFunction( "gameplatform.OnGotoMyPlatformCenter" );
        }
    }
}
