/*
 * Forwards each platform-interface call to a Java GamePlatform singleton through Unity's JNI
 * wrappers. The Java class handle is cached, but the shared instance is fetched again on every
 * call. Enter-game, create-role and pay requests read string fields from a JSON object and pass
 * them to Java by position.
 */
using Boomlagoon.JSON;
using UnityEngine;
using UnityUtility;

public class PPSAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null) {
			// Created lazily on first use and reused afterwards; only this handle is cached, not
			// the instance.
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.pps.GamePlatform");	
		}
		
		return m_JavaClass.CallStatic<AndroidJavaObject>("sharedInstance");
	}
	
	public override string GetUserId()
	{
		return GetInstance().Call<string>("getUserId");
	}
	
	public override string GetUserName()
	{
		return GetInstance().Call<string>("getUserName");
	}
	
	public override string GetToken()
	{
		return GetInstance().Call<string>("getToken");
	}
	
	public override void InitSDK()
	{		
		AppInfo appInfo = GetAppInfo(GetGameName(), GetPlatformName(), GetOS());
		GetInstance().Call("initSDK", appInfo.m_AppId); 
	}
	
	public override void Login()
	{
		GetInstance().Call("login");
	}
	
	public override void Logout()
	{
		GetInstance().Call("logout");
	}
	
	public override void SwitchAccount()
	{
	}
	
	public override void GotoPlatformCenter()
	{
		// Handled on the Unity side by messaging the paired message object instead of calling
		// Java.
		m_Message.SendMessage("OnGotoMyPlatformCenter");
	}
	
	public override void Exit()
	{
		GetInstance().Call("exitGame");
	}
	
	public override bool IsLogined()
	{
		return GetInstance().Call<bool>("isLogined");
	}
	
	public override void NotifyAfterEnterGameJSON(JSONObject obj)
	{
		string strServerId = obj["server_id"].Str;
		GetInstance().Call("notifyEnterGame", strServerId);
	}
	
	public override void NotifyAfterCreateRoleJSON(JSONObject obj)
	{
		string strServerId = obj["server_id"].Str;
		GetInstance().Call("notifyCreateRole", strServerId);
	}
	
	public override void PayJSON(JSONObject obj)
	{
		string strPlayerId = obj["player_id"].Str;
		string strServerId = obj["server_id"].Str;
		string strOrderNo = obj["order_no"].Str;
		// Parsed with the invariant culture so "6.90" reads the same on any device locale, then
		// truncated toward zero: 6.9 becomes 6.
		int nMoney = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);
		GetInstance().Call("pay", nMoney, strPlayerId, strServerId, strOrderNo);
	}
}
