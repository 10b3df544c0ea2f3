/*
 * Adapter to another store's Java GamePlatform singleton. The user name is always empty, and
 * InitSDK sends only the app key. Payment passes just the order number and the submit time.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class GioneeAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null)
		{
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.gionee.GamePlatform");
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
		AppInfo oAppInfo = GetAppInfo();
		GetInstance ().Call ("initSDK", oAppInfo.m_AppKey);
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
		string sSubmitTime = obj["submit_time"].Str;
		
		GetInstance().Call ("pay", sOrderNo, sSubmitTime);
	}

	public override JSONObject InternalGetLoginJSON ()
	{
		JSONObject oJSONObject = base.InternalGetLoginJSON();
		// Removes the raw token string so that it can be replaced with one field for each key of
		// the token, parsed as JSON.
		oJSONObject.Remove("token");

		JSONObject oToken = JSONObject.Parse(GetToken());
		
		// Each key gets a prefix: a token of {"a":1,"b":"x"} yields token_a = 1 and token_b = "x".
		foreach(var item in oToken)
		{
			oJSONObject["token_" + item.Key] = item.Value;
		}

		return oJSONObject;
	}

}
