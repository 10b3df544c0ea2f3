/*
 * Routes Xiaomi login and payment calls to the Android activity Unity is currently running, so
 * that activity's Java class has to declare every method name called here. InitSDK looks up app
 * info by game, platform and OS and passes its id and key. PayJSON gathers order and role fields
 * from the JSON into one ten-argument call.
 */
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Xiaomi calls go to the current Unity activity.
/// </summary>
public class MIAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	/// <summary>
	/// The activity is read from UnityPlayer.currentActivity on every call rather than cached, so
	/// each call reaches whichever activity is current at that moment.
	/// </summary>
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null)
		{
			m_JavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		}
		
		return m_JavaClass.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public override string GetUserId ()
	{
		return GetInstance ().Call<string> ("getUserId");
	}

	public override string GetUserName ()
	{
		return GetInstance ().Call<string> ("getUserName");
	}

	public override string GetToken ()
	{
		return GetInstance().Call<string>("getToken");
	}
	
	public override void InitSDK ()
	{
		AppInfo oAppInfo = GetAppInfo(
		                              GetGameName(),
		                              GetPlatformName(),
		                              GetOS()
		                              );
		
		Debug.Log(oAppInfo);
		GetInstance().Call("initSDK", oAppInfo.m_AppId,  oAppInfo.m_AppKey);
	}

	public override void Login ()
	{
		GetInstance().Call("login");
	}

	public override void Logout ()
	{
		GetInstance().Call("logout");
	}

	public override void GotoPlatformCenter ()
	{
		m_Message.SendMessage("OnGotoMyPlatformCenter");
	}

	public override bool IsLogined ()
	{
		return GetInstance().Call<bool>("isLogined");
	}

	public override void PayJSON (JSONObject obj)
	{
		// The balance, vip, level and guild values are passed on as raw JSON strings without
		// parsing.
		string sBalance = obj["balance"].Str;
		string sIdCode = obj["player_id"].Str;
		string sRoleName = obj["player_name"].Str;
		string sRolelvl = obj["player_grade"].Str;
		
		string sTransID = obj["order_no"].Str;
		// A charge_type that is not a string is converted with ToString.
		string sPt = obj["charge_type"].Type == JSONValueType.String ? obj["charge_type"].Str : obj["charge_type"].ToString();
		
		string sVip = obj["vip"].Str;
		
		
		// Truncated to whole units, so "30.9" becomes 30.
		int iPrice = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);
		// The server name is sent as the zone argument.
		string sZone = obj["server_name"].Str;
		string sGuild = obj["guild"].Str;
		
		// Ten arguments whose order must match the activity's pay signature exactly.
		GetInstance().Call("pay", sTransID, iPrice, sBalance, sVip, sRolelvl, sGuild, sRoleName, sIdCode, sZone, sPt);
	}
}
