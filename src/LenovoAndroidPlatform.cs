/*
 * Sends Lenovo login and payment calls to a Java GamePlatform singleton over Unity's JNI bridge,
 * fetched again with sharedInstance on every call. InitSDK hands over the app id and key from
 * GetAppInfo, and the token and login state are read back from Java. PayJSON flattens the order
 * JSON into five positional arguments.
 */
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Lenovo bridge. The user id and name are always empty; only the token comes from the SDK.
/// </summary>
public class LenovoAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		// The class handle is looked up once and reused.
		if (m_JavaClass == null)
		{
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.lenovo.GamePlatform");
		}
		
		return m_JavaClass.CallStatic<AndroidJavaObject>("sharedInstance");
	}

	public override string GetUserId ()
	{
		return string.Empty ;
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
		AppInfo oAppInfo = GetAppInfo();
		GetInstance().Call("initSDK", oAppInfo.m_AppId, oAppInfo.m_AppKey);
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
		string sOrderNo = obj["order_no"].Str;
		// A charge_type that is not a string is converted with ToString, so Java always receives a
		// string.
		string sPt = obj["charge_type"].Type == JSONValueType.String ? obj["charge_type"].Str : obj["charge_type"].ToString();
		string sWareid = obj["wares_id"].Str;
		string sNotifyUrl = obj["notify_url"].Str;
		// InvariantCulture keeps "." as the decimal mark whatever the device locale is. The cast
		// then drops the fraction, so "9.99" becomes 9.
		int iPrice = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);

		// The ware id leads the argument list and the charge type closes it.
		GetInstance().Call("pay", sWareid, sOrderNo, iPrice, sNotifyUrl, sPt);
	}
}
