/*
 * Forwards platform account and payment results into Lua. Each public method takes the result
 * string and passes it unchanged to the matching function in the gameplatform Lua module, such as
 * OnLogin or OnPay. The module is required before every call, so no handler depends on it having
 * been loaded earlier. When LuaProxy has no instance, the result is dropped without notice.
 */
using UnityEngine;

public class GuajiPPiOSGamePlatform : MonoBehaviour 
{
    public void PlatformOnLogin(string sResult)
    {
        LuaProxy w_LuaProxy = LuaProxy.GetInstance();
        if(w_LuaProxy != null)
        {
            w_LuaProxy.Require("gameplatform");
            w_LuaProxy.CallFunction("gameplatform.OnLogin", sResult);
        }
    }
    public void PlatformOnLogout(string sResult)
    {
        LuaProxy w_LuaProxy = LuaProxy.GetInstance();
        if (w_LuaProxy != null)
        {
            w_LuaProxy.Require("gameplatform");
            w_LuaProxy.CallFunction("gameplatform.OnLogout", sResult);
        }
    }
    public void PlatformOnSwitchAccount(string sResult)
    {
        LuaProxy w_LuaProxy = LuaProxy.GetInstance();
        if (w_LuaProxy != null)
        {
            w_LuaProxy.Require("gameplatform");
            w_LuaProxy.CallFunction("gameplatform.OnSwitchAccount", sResult);
        }
    }
    public void PlatformOnQuickReg(string sResult)
    {
        LuaProxy w_LuaProxy = LuaProxy.GetInstance();
        if (w_LuaProxy != null)
        {
            w_LuaProxy.Require("gameplatform");
            w_LuaProxy.CallFunction("gameplatform.OnQuickReg", sResult);
        }
    }
    public void PlatformOnPay(string sResult)
    {
        LuaProxy w_LuaProxy = LuaProxy.GetInstance();
        if (w_LuaProxy != null)
        {
            w_LuaProxy.Require("gameplatform");
            w_LuaProxy.CallFunction("gameplatform.OnPay", sResult);
        }
    }
}
