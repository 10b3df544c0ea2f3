/*
 * Adapter from the shared platform interface to one store's Java GamePlatform singleton, called by
 * method name through GetInstance. InitSDK passes no app keys, and SwitchAccount does nothing.
 * Platform-center requests are answered on the Unity side by messaging m_Message. The enter-game
 * and role-creation notices ignore their JSON.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class GfanAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null)
		{
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.gfan.GamePlatform");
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
		return GetInstance().Call<string>("getToken");
	}
	
	public override void InitSDK ()
	{
		GetInstance ().Call ("initSDK");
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

	public override void NotifyAfterEnterGameJSON (JSONObject obj)
	{
		GetInstance().Call("notifyAfterEnterGame");
	}

	public override void NotifyAfterCreateRoleJSON (JSONObject obj)
	{
		GetInstance().Call("notifyAfterCreateRole");
	}

	public override void PayJSON (JSONObject obj)
	{
		
		string sOrderNo = obj["order_no"].Str;
		string sGoodName = obj["good_name"].Str;
		// Money is truncated to a whole number before it is passed; for example "9.99" becomes 9.
		int iMoney = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);
		string sDesc = obj["desc"].Str;
		
		// Here the price goes last, after the description.
		GetInstance().Call ("pay", sOrderNo, sGoodName, sDesc, iMoney);
	}
}
