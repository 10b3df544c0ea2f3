/*
 * Receives platform callbacks by method name, each with a result string. It forwards each one
 * directly to the function of the same event in the Lua module gameplatform.
 */
using UnityEngine;

// 平台的回调在这里面进行，再转发给LUA
public class MhgjXYiOSGamePlatform : MonoBehaviour {

    #region 平台回调

    public void PlatformOnLogin(string sResult)
    {
        LuaProxy lua = LuaProxy.GetInstance();
        // The call goes through only when LuaProxy exists and reports IsLoadAll. A callback
        // arriving earlier is dropped and not retried, unlike the Yaowan Android class, which
        // queues.
        if (lua != null && lua.IsLoadAll())
        {
            // Require runs in every handler, so the module is loaded whichever callback comes
            // first.
            lua.Require("gameplatform");
            lua.CallFunction("gameplatform.OnLogin", sResult);
        }
    }

    public void PlatformOnLogout(string sResult)
    {
        LuaProxy lua = LuaProxy.GetInstance();
        if (lua != null && lua.IsLoadAll())
        {
            lua.Require("gameplatform");
            lua.CallFunction("gameplatform.OnLogout", sResult);
        }
    }

    public void PlatformOnSwitchAccount(string sResult)
    {
        LuaProxy lua = LuaProxy.GetInstance();
        if (lua != null && lua.IsLoadAll())
        {
            lua.Require("gameplatform");
            lua.CallFunction("gameplatform.OnSwitchAccount", sResult);
        }
    }

    public void PlatformOnQuickReg(string sResult)
    {
        LuaProxy lua = LuaProxy.GetInstance();
        if (lua != null && lua.IsLoadAll())
        {
            lua.Require("gameplatform");
            lua.CallFunction("gameplatform.OnQuickReg", sResult);
        }
    }

    public void PlatformOnPay(string sResult)
    {
        LuaProxy lua = LuaProxy.GetInstance();
        if (lua != null && lua.IsLoadAll())
        {
            lua.Require("gameplatform");
            lua.CallFunction("gameplatform.OnPay", sResult);
        }
    }
    #endregion
}
