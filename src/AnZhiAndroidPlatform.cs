/*
 * Bridges the shared platform interface to a Java game-platform singleton through Unity's Android
 * JNI wrappers. Each override fetches the Java singleton again and forwards the call by method
 * name, so the Java class must expose methods with matching names. InitSDK takes its keys from
 * GetAppInfo, and PayJSON unpacks an order JSON into positional arguments.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class AnZhiAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;

	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null)
		{
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.anzhi.GamePlatform");
		}
		
		// The Java class is loaded once, but sharedInstance is asked for on every call.
		return m_JavaClass.CallStatic<AndroidJavaObject>("sharedInstance");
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
	
	public override void InitSDK ()
	{
		AppInfo oAppInfo = GetAppInfo();
		GetInstance ().Call ("initSDK", oAppInfo.m_AppKey, oAppInfo.m_AppPrivate);
	}
	
	public override void Login ()
	{
		GetInstance ().Call ("login");
	}
	
	public override void Logout ()
	{
		GetInstance ().Call ("logout");
	}
	
	public override void SwitchAccount ()
	{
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
		// Dashes in the order number become underscores; for example "a-b-c" is sent as "a_b_c".
		string sTradeNo = obj["order_no"].Str.Replace("-", "_");
		string sSubject = obj["good_name"].Str;
		// Invariant culture makes "6.5" parse as 6.5 whatever the device locale is.
		float fPrice = float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);

		GetInstance().Call("pay", sTradeNo, fPrice, sSubject);

	}
}
