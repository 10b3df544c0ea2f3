/*
 * Adapter to a Java GamePlatform singleton that does not override GetUserName, so the base
 * behaviour applies. Exit is handled inside Unity by sending OnExit to m_Message, with no call
 * into Java.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class LediAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null)
		{
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.ledi.GamePlatform");
		}
		
		return m_JavaClass.CallStatic<AndroidJavaObject>("sharedInstance");
	}

	public override string GetUserId ()
	{
		return GetInstance ().Call<string> ("getUserId");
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

	public override void Exit ()
	{
		m_Message.SendMessage("OnExit");
	}

	public override void PayJSON (JSONObject obj)
	{
		string sOrderNo = obj["order_no"].Str;
		string sServerId = obj["server_id"].Str;
		// Writes the server id to the log at error level before it is sent.
		Debug.LogError(sServerId);
		// Only a whole-number price is sent: "30.0" becomes 30.
		int iPrice = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);

		// Argument order: order number, server id, price.
		GetInstance().Call ("pay", sOrderNo, sServerId, iPrice);
	}
}
