/*
 * Forwards the shared platform interface to methods on Unity's current Android activity rather
 * than to a plugin singleton, so the activity class must implement getUserId, login, pay and the
 * others. InitSDK sends four AppInfo fields. The login JSON is the base JSON plus a phone number.
 * PayJSON flattens an order into positional arguments.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class DownjoyAndroidPlatform : PlatformInterface
{
	
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null)
		{
			m_JavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		}
		
		// Reads currentActivity on every call, so calls always go to whichever activity is
		// current.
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
		return GetInstance ().Call<string> ("getToken");
	}
	
	public string GetPhone()
	{
		return GetInstance().Call<string>("getPhone");
	}

	public override void InitSDK ()
	{
		AppInfo oAppInfo = GetAppInfo();
		GetInstance().Call("initSDK", oAppInfo.m_MerchantId, oAppInfo.m_AppId, oAppInfo.m_AppKey, oAppInfo.m_BServerId);
	}

	public override void Login ()
	{
		GetInstance ().Call ("login");
	}

	public override void Logout ()
	{
		GetInstance ().Call ("logout");
	}

	public override bool IsLogined ()
	{
		return GetInstance ().Call<bool> ("isLogined");
	}

	public override void GotoPlatformCenter ()
	{
		GetInstance().Call("gotoGameCenter");
	}

	public override JSONObject InternalGetLoginJSON ()
	{
		JSONObject obj = base.InternalGetLoginJSON();
		
		// Adds the phone number from GetPhone beside the inherited login fields.
		obj["phone"] = GetPhone();
		return obj;
	}

	public override void PayJSON (JSONObject obj)
	{
		// Invariant culture keeps "4.99" parsing as 4.99 on devices whose locale uses a comma as
		// the decimal separator.
		float fPrice = float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);

		string sOrderNo = obj["order_no"].Str;
		string sGoodName = obj["good_name"].Str;
		string sDesc = obj["desc"].Str;
		string sPlayerName = obj["player_name"].Str;
		string sServerName = obj["server_name"].Str;

		// The argument order differs from the order the fields are read in: the server name comes
		// before the player name.
		GetInstance().Call("pay", sOrderNo, fPrice, sGoodName, sDesc, sServerName, sPlayerName);
	}

}
