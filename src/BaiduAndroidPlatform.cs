/*
 * Passes Baidu account and payment calls to a Java GamePlatform singleton through Unity's JNI
 * bridge. Only the class handle is cached, so sharedInstance is called again on every request.
 * PayJSON flattens the order JSON into positional arguments.
 */
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Baidu bridge. InitSDK and GetUserName do nothing here; login state comes from the Java
/// singleton.
/// </summary>
public class BaiduAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		// The class handle is created on first use and kept for later calls.
		if (m_JavaClass == null)
		{
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.baidu.GamePlatform");
		}
		
		return m_JavaClass.CallStatic<AndroidJavaObject>("sharedInstance");
	}

	public override string GetUserId ()
	{
		return GetInstance ().Call<string> ("getUserId");
	}

	public override string GetUserName ()
	{
		return string.Empty;
	}

	public override string GetToken ()
	{
		return GetInstance ().Call<string> ("getToken");
	}
	
	public override void InitSDK ()
	{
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
		return GetInstance ().Call<bool> ("isLogined");
	}
	
	public override void PayJSON (JSONObject obj)
	{
		string sTradeNo = obj["order_no"].Str;
		// A string charge_type is used as is; any other JSON type is turned into text with
		// ToString, so a number still reaches Java as a string.
		string sPt = obj["charge_type"].Type == JSONValueType.String ? obj["charge_type"].Str : obj["charge_type"].ToString();
		string sSubject = obj["good_name"].Str;
		string sCallbackURL = obj["notify_url"].Str;
		// The price is truncated to whole units; "6.9" becomes 6.
		int nPrice = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);

		// Unity finds the Java pay method from these five argument types in this order.
		GetInstance().Call("pay", sTradeNo, sPt, sSubject, nPrice, sCallbackURL);
	}		
}
