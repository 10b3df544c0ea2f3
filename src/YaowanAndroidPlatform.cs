/*
 * Forwards the platform interface to a Java GamePlatform singleton, fetched through sharedInstance
 * on each call while the class handle is cached. InitSDK passes the app id, key and channel code
 * from the app info looked up by game, platform and OS. Opening the platform center switches
 * accounts. Enter-game and pay requests copy named JSON string fields into Java arguments by
 * position, and pay uses a fixed product id of 10.
 */
using Boomlagoon.JSON;
using UnityEngine;
using UnityUtility;

public class YaowanAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null) {
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.yaowan.GamePlatform");	
		}
		
		return m_JavaClass.CallStatic<AndroidJavaObject>("sharedInstance");
	}
	
	public override string GetUserId()
	{
		return GetInstance().Call<string>("getUserId");
	}
	
	public override string GetUserName()
	{
		return GetInstance().Call<string>("getUserName");
	}
	
	public override string GetToken()
	{
		return GetInstance().Call<string>("getToken");
	}
	
	public override void InitSDK()
	{
		AppInfo appInfo = GetAppInfo(GetGameName(), GetPlatformName(), GetOS());
		Debug.Log(appInfo.m_ChannelCode);
		GetInstance().Call("initSDK", appInfo.m_AppId, appInfo.m_AppKey, appInfo.m_ChannelCode); 
	}
	
	public override void Login()
	{
		GetInstance().Call("login");
	}
	
	public override void Logout()
	{
		GetInstance().Call("logout");
	}
	
	public override void SwitchAccount()
	{
		GetInstance().Call("switchAccount");
	}
	
	public override void GotoPlatformCenter()
	{
		// Makes the same Java call as SwitchAccount; there is no separate center call.
		SwitchAccount();
	}
	
	public override void QuickReg()
	{
		GetInstance().Call("quickReg");
	}

	public override void BindAcc()
	{
		GetInstance().Call("bindAcc");
	}
	
	public override bool IsLogined()
	{
		return GetInstance().Call<bool>("isLogined");
	}
	
	public override void ShowFloatMenu()
	{
		GetInstance().Call("showFloatMenu");
	}
	
	public override void NotifyAfterEnterGameJSON(JSONObject obj)
	{
		string strServerId = obj["server_id"].Str;
		string strServerName = obj["server_name"].Str;
		string strPlayerId = obj["player_id"].Str;
		string strPlayerName = obj["player_name"].Str;
		string strPlayerGrade = obj["player_grade"].Str;
		string strCustom = obj["custom"].Str;
		
		GetInstance().Call("notifyAfterEnterGame", strServerId, strServerName, 
			strPlayerId, strPlayerName, strPlayerGrade, strCustom);
	}	
	
	public override void PayJSON(JSONObject obj)
	{
		string strPlayerId = obj["player_id"].Str;
		string strServerId = obj["server_id"].Str;
		int nProductId = 10;
		string strOrderNo = obj["order_no"].Str;
		// The name is wrapped in full-width parentheses, so "Gold" is sent as "（Gold）".
		string strGoodName = "（" + obj["good_name"].Str + "）";
		// Parsed with the invariant culture and truncated: "9.9" becomes 9.
		int nMoney = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);
		string strPayType = obj["pay_type"].Str;
		string strOrderDesc = obj["desc"].Str;
		
		// Argument order must match the Java pay method: product id, name, order number, amount,
		// description, server, player, pay type, then an empty string.
		GetInstance().Call("pay", nProductId, strGoodName, strOrderNo, nMoney, strOrderDesc, 
			strServerId, strPlayerId, strPayType, string.Empty);
	}
}
