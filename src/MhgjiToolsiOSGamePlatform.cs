/*
 * Forwards platform callbacks straight to the function of the same event in the Lua module
 * gameplatform, passing the result string. Unlike the XY handlers, it checks only that LuaProxy
 * exists, not IsLoadAll, before it loads the module and calls in.
 */
using UnityEngine;

// 平台的回调在这里面进行，再转发给LUA
public class MhgjiToolsiOSGamePlatform : MonoBehaviour {

	#region 平台回调

	public void PlatformOnLogin(string sResult)
	{
		LuaProxy lua = LuaProxy.GetInstance();
		// With no LuaProxy the callback is dropped and not retried.
		if (lua != null)
		{
			lua.Require("gameplatform");
			lua.CallFunction("gameplatform.OnLogin", sResult);
		}
	}

	public void PlatformOnLogout(string sResult)
	{
		LuaProxy lua = LuaProxy.GetInstance();
		if (lua != null)
		{
			lua.Require("gameplatform");
			lua.CallFunction("gameplatform.OnLogout", sResult);
		}
	}

	public void PlatformOnSwitchAccount(string sResult)
	{
		LuaProxy lua = LuaProxy.GetInstance();
		if (lua != null)
		{
			lua.Require("gameplatform");
			lua.CallFunction("gameplatform.OnSwitchAccount", sResult);
		}
	}

	public void PlatformOnQuickReg(string sResult)
	{
		LuaProxy lua = LuaProxy.GetInstance();
		if (lua != null)
		{
			lua.Require("gameplatform");
			lua.CallFunction("gameplatform.OnQuickReg", sResult);
		}
	}

	public void PlatformOnPay(string sResult)
	{
		LuaProxy lua = LuaProxy.GetInstance();
		if (lua != null)
		{
			lua.Require("gameplatform");
			lua.CallFunction("gameplatform.OnPay", sResult);
		}
	}
	
	#endregion

}
