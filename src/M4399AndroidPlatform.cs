/*
 * Forwards the shared platform interface to methods on Unity's current Android activity. InitSDK
 * looks up AppInfo by game name, platform name and OS. The enter-game notice passes only the
 * server id. Exit asks the activity to run its quit flow instead of quitting the application
 * directly.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class M4399AndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;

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
	
		// Logs the app key to the Unity console before sending it.
		Debug.Log(oAppInfo.m_AppKey);
		GetInstance().Call("initSDK", oAppInfo.m_AppKey);
	}

	public override void Login ()
	{
		GetInstance ().Call ("login");
	}

	public override void Logout ()
	{
		GetInstance ().Call ("logout");
	}

	public override void GotoPlatformCenter ()
	{
		m_Message.SendMessage("OnGotoMyPlatformCenter");
	}

	public override bool IsLogined ()
	{
		return GetInstance().Call<bool>("isLogined");
	}

	public override void NotifyAfterEnterGameJSON (JSONObject obj)
	{
		string sServerId = obj["server_id"].Str;
		
		GetInstance ().Call ("notifyAfterEnterGame", sServerId);
	}

	public override void PayJSON (JSONObject obj)
	{
		// The order number comes from p_order_no, not from the order_no key the other adapters
		// read.
		string sOrderNo = obj ["p_order_no"].Str;
		string sGoodDesc = obj ["good_name"].Str;
		// Truncates money: "6.0" is sent as 6.
		int iPrice = (int)float.Parse (obj ["money"].Str, System.Globalization.CultureInfo.InvariantCulture);

		GetInstance().Call ("pay", sOrderNo, iPrice, sGoodDesc);

	}

	public override void Exit ()
	{
		// M4399AndroidPlatformMessage has a PlatformOnQuit handler that calls Application.Quit.
		GetInstance ().Call ("doQuitSDK");
	}
}
