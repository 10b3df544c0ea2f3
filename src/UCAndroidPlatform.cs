/*
 * Adapts the platform interface onto the static UCGameSdk wrapper, which this class also inherits
 * from. Login state comes from the session id: a non-empty sid counts as logged in. Switching
 * accounts and opening the platform center both open the user center. InitSDK needs numeric CP and
 * app ids in the app info, and payment needs a numeric server id.
 */
using Boomlagoon.JSON;
using UnityEngine;
using UnityUtility;

public class UCAndroidPlatform : UCGameSdk
{
	public UCAndroidPlatform()
	{
	}

	public override void Login()
	{
		UCGameSdk.login(false, string.Empty);
	}

	public override void Logout()
	{
		UCGameSdk.logout();

	}
	public override void GotoPlatformCenter()
	{
		UCGameSdk.enterUserCenter();
	}

	public override void SwitchAccount()
	{
		UCGameSdk.enterUserCenter();
	}

	public override string GetToken()
	{
		return UCGameSdk.getSid();
	}

	public override bool IsLogined()
	{
		// A null sid and an empty sid both count as logged out.
		return !string.IsNullOrEmpty(GetToken());
	}

	public override void Exit()
	{
		UCGameSdk.exitSDK();
	}

	public override void ShowFloatMenu()
	{
		UCGameSdk.createFloatButton();
		UCGameSdk.showFloatButton(0, 100, true);
	}

	public override void PayJSON(JSONObject obj)
	{
		string	strServerId = obj["p_server_id"].Str;
		string	strsPlayerId = obj["player_id"].Str;
		string	strPlayerName = obj["player_name"].Str;
		string	strPlayerGrade = obj["player_grade"].Str;
		int nOrgPrice = 10;
		string	strOrderNo = obj["order_no"].Str;
		string  strOrderId = obj["charge_type"].Type == JSONValueType.String ? obj["charge_type"].Str : obj["charge_type"].ToString();
		string  strGoodName = obj["good_name"].Str;
		float	fMoney = float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);
		string  strNotifyUrl = obj["notify_url"].Str;
		// int.Parse throws FormatException if p_server_id is not an integer string; money stays a
		// float here instead of being truncated.
		UCGameSdk.pay(false, fMoney, int.Parse(strServerId), 
			strsPlayerId, strPlayerName, strPlayerGrade, strOrderNo, strNotifyUrl);
	}

	public override void NotifyAfterEnterGameJSON(JSONObject obj)
	{
	}

	public override void InitSDK()
	{
		AppInfo appInfo = GetAppInfo();
		Debug.Log("initsdk " + appInfo.m_AppId + " " + appInfo.m_CPId);
		UCGameSdk.InternalInitSDK(false, 0, 
			int.Parse(appInfo.m_CPId), int.Parse(appInfo.m_AppId), 
			0, string.Empty, true, false);
	}
}
