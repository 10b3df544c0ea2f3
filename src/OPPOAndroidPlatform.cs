/*
 * Adapter to a Java GamePlatform singleton whose user id and user name are always empty, so only
 * the token comes from the Java side. InitSDK sends the app key and the security key. The
 * enter-game hook submits the numeric app id with the server name, player name and player grade.
 * PayJSON unpacks an order into the Java pay call.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class OPPOAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null)
		{
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.oppo.GamePlatform");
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
		GetInstance().Call("initSDK", oAppInfo.m_AppKey, oAppInfo.m_SecurityKey);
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

	public override void ShowFloatMenu()
	{
		GetInstance().Call("showFloatMenu");
	}

	public override void NotifyAfterEnterGameJSON (JSONObject obj)
	{
		AppInfo oAppInfo = GetAppInfo();

		// m_AppId must be an integer string, or int.Parse throws a FormatException.
		int iAppId = int.Parse(oAppInfo.m_AppId);
		string sServerName = obj["server_name"].Str;
		string sPlayerName = obj["player_name"].Str;
		string sPlayerGrade = obj["player_grade"].Str;
		
		GetInstance ().Call ("extendInfoSubmit", iAppId, sServerName, sPlayerName, sPlayerGrade);
	}

	public override void PayJSON (JSONObject obj)
	{
		string sPlayerId = obj["player_id"].Str;
		string sServerId = obj["server_id"].Str;
		int iBalance = 10;
		string sOrderNo = obj["order_no"].Str;
		
		
		string sGoodName = obj["good_name"].Str;
		// good_num must be a plain integer string; "3" gives 3.
		int iGoodNum = int.Parse(obj["good_num"].Str);
		// Truncates money: "19.9" becomes 19.
		int iPrice = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);
		string sPayType = obj["pay_type"].Str;
		string sDesc = obj["desc"].Str;
		
		string sNotifyUrl = obj["notify_url"].Str;
		
		
		// Argument order: order number, price, description, item count, item name, notify URL, pay
		// type.
		GetInstance().Call("pay", sOrderNo, iPrice, sDesc, iGoodNum, sGoodName, sNotifyUrl, sPayType);
	}
}
