/*
 * Forwards the platform interface to a Java GamePlatform singleton, fetched through sharedInstance
 * on every call while the class handle is cached. InitSDK does nothing here, and the platform
 * center is handled by messaging the paired message object. Payment sends the goods name, amount
 * and order number to Java.
 */
using Boomlagoon.JSON;
using UnityEngine;
using UnityUtility;

public class WDJAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null) {
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.wdj.GamePlatform");	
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
	}
	
	public override void Login()
	{
		GetInstance().Call("login");
	}
	
	public override void Logout()
	{
		GetInstance().Call("logout");
	}

	public override void GotoPlatformCenter()
	{
		m_Message.SendMessage("OnGotoMyPlatformCenter");
	}
	
	public override bool IsLogined()
	{
		return GetInstance().Call<bool>("isLogined");
	}
	
	public override void PayJSON(JSONObject obj)
	{
		string strOrderNo = obj["order_no"].Str;
		string strGoodName = obj["good_name"].Str;
		// Truncated to a long after invariant-culture parsing, so "12.99" becomes 12 and Java
		// receives a long.
		long nMoney = (long)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);
		
		GetInstance().Call("pay",
		                   strGoodName,
		                   nMoney,
		                   strOrderNo); 
	}
}
