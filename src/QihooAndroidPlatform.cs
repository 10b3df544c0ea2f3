/*
 * Implements the platform interface by calling Java methods directly on the current Unity player
 * activity, which is fetched again on each call. User id and name come back empty, and InitSDK and
 * QuickReg do nothing here. Payment collects ten arguments from the JSON request, logs them, and
 * hands them by position to the activity's pay method.
 */
using UnityEngine;

public class QihooAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null) {
			m_JavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");	
		}
		
		return m_JavaClass.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	public override string GetUserId()
	{
		return string.Empty;
	}
	
	public override string GetUserName()
	{
		return string.Empty;
	}
	
	public override string GetToken()
	{
		return GetInstance().Call<string>("getToken");
	}


	public override void InitSDK()
	{		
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
		m_Message.SendMessage("OnGotoMyPlatformCenter");
	}

	
	public override void QuickReg()
	{
	}
	
	public override bool IsLogined()
	{
		return GetInstance().Call<bool>("isLogined");
	}

	public override void PayJSON(Boomlagoon.JSON.JSONObject obj)
	{
		string strAccount	= obj["acc"].Str;
		string strPlayerId 	= obj["player_id"].Str;
		string strPlayerName = obj["player_name"].Str;
		int nOrgPrice = 10;
		string strOrderNo = obj["order_no"].Str;
		// A string charge_type is used as is; any other JSON value type falls back to its ToString
		// text.
		string strOrderId = obj["charge_type"].Type == Boomlagoon.JSON.JSONValueType.String ? obj["charge_type"].Str : obj["charge_type"].ToString();
		string strGoodName 	= obj["good_name"].Str;
		// Money is parsed with the invariant culture and truncated: "30.5" becomes 30.
		int nMoney = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);
		string strNotifyUrl = obj["notify_url"].Str;
		Debug.Log(string.Format("{0} {1} {2} {3} {4} {5} {6} {7}", 
			strAccount, strPlayerId, strPlayerName, strOrderNo, strOrderId, 
			strGoodName, nMoney, strNotifyUrl));
		GetInstance().Call("pay",
			strAccount,
			strPlayerId, 
			strPlayerName, 
			nOrgPrice, 
			strOrderNo, 
			strOrderId,
			strGoodName, 
			nMoney, 
			strNotifyUrl, 
			string.Empty);
	}
}
