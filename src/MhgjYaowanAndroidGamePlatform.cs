/*
 * Queues platform callbacks under a lock, since they may arrive off the main thread, and replays
 * them to the Lua module gameplatform from Update. Dispatch waits until 30 updates after focus
 * returns and until LuaProxy exists and reports IsLoadAll. Until then, events stay queued in
 * arrival order.
 */
using UnityEngine;
using System.Collections.Generic;

// 平台的回调在这里面进行，再转发给LUA
public class MhgjYaowanAndroidGamePlatform : MonoBehaviour 
{
	/// <summary>
	/// Set to -1 while paused so Update stops counting. Focus resets it to 0 and counting starts
	/// again.
	/// </summary>
	private int m_FocuseFrame = 0;
	/// <summary>
	/// m_Event and m_Param stay index-aligned, because every handler adds one entry to each under
	/// m_Locker.
	/// </summary>
	private List<string> m_Event = new List<string> ();
	private List<string> m_Param = new List<string> ();
	private object m_Locker = new object();
	
	#region 平台回调

	// 本函数可以在SDK主线程执行，所以只记录事件，由Update转发给LUA
	public void PlatformOnLogin(string sResult)
	{
		lock (m_Locker)
		{
			m_Event.Add("OnLogin");
			m_Param.Add(sResult);
		}
	}
	
	// 本函数可以在SDK主线程执行，所以只记录事件，由Update转发给LUA
	public void PlatformOnLogout(string sResult)
	{
		lock (m_Locker)
		{
			m_Event.Add("OnLogout");
			m_Param.Add(sResult);
		}
	}
	
	// 本函数可以在SDK主线程执行，所以只记录事件，由Update转发给LUA
	public void PlatformOnSwitchAccount(string sResult)
	{
		lock (m_Locker)
		{
			m_Event.Add("OnSwitchAccount");
			m_Param.Add(sResult);
		}
	}

	public void PlatformOnGotoMyPlatformCenter()
	{
		lock (m_Locker)
		{
			m_Event.Add("OnGotoMyPlatformCenter");
			// This event carries no result, so an empty string keeps the two lists aligned.
			m_Param.Add(string.Empty);
		}
	}

	#endregion

	public void OnApplicationPause(bool bPause)
	{
		if (bPause)
		{
			m_FocuseFrame = -1;
		}
	}

	public void OnApplicationFocus(bool bFocus )
	{
		if (bFocus)
		{
			m_FocuseFrame = 0;
		}
	}

	void Update()
	{
		if (m_FocuseFrame >= 0)
		{
			m_FocuseFrame++;
		}

		lock (m_Locker)
		{
			// After focus returns, events queued in the meantime go out on the 30th update. If Lua
			// is not ready they stay for a later frame. The Lua calls run while m_Locker is held,
			// so callbacks on other threads block until dispatch ends.
			if (m_FocuseFrame >= 30 && m_Event.Count > 0)
			{
				LuaProxy lua = LuaProxy.GetInstance();
				if (lua != null && lua.IsLoadAll())
				{
					// The queue is copied and cleared first, so callbacks arriving during dispatch
					// wait for a later frame.
					List<string> tempEvent = new List<string>(m_Event);
					List<string> tempParam = new List<string>(m_Param);
					m_Event.Clear();
					m_Param.Clear();
					Debug.Log("1 gp");
					lua.Require("gameplatform");
					for (int i=0;i<tempEvent.Count;i++)
					{
                        string sEvent = tempEvent[i];
                        Debug.Log("2 gp " + sEvent);
						// The Lua function name is built from the event string, so each recorded
						// event must match a function in gameplatform.
						lua.CallFunction("gameplatform." + sEvent, tempParam[i]);
					}
				}
			}
		}
	}
}
