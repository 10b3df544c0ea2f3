/*
 * Adapter to a Java GamePlatform singleton. InitSDK and SwitchAccount are empty, so the Java side
 * is first reached through login or the getters. PayJSON rearranges the order fields to suit the
 * positional pay call.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class KDAndroidPlatform : PlatformInterface
{
	
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null)
		{
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.kd.GamePlatform");
		}
		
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
		string sIdCode = obj["player_id"].Str;
		string sServerId = obj["server_id"].Str;
		string sTransID = obj["order_no"].Str;
		
		string sProductName = obj["good_name"].Str;
		string sProductDesc = obj["desc"].Str;
		// Truncates money to an int: "12.5" is sent as 12.
		int iPrice = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);
		
		// Argument order: player id, price, server id, product name, description, order number.
		GetInstance().Call("pay", sIdCode, iPrice, sServerId, sProductName, sProductDesc, sTransID);
	}
}
