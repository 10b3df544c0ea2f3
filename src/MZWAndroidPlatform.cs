/*
 * Bridges MZW login and payment to a Java GamePlatform singleton, fetched through sharedInstance
 * on every call. No keys are passed from here, and the identity getters return empty strings, so
 * only the token and login state come from Java.
 */
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// MZW bridge; the user id and name are always empty.
/// </summary>
public class MZWAndroidPlatform : PlatformInterface
{
	
	private AndroidJavaClass m_JavaClass;
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null)
		{
			// The class handle is looked up once on first use and reused afterwards.
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.mzw.GamePlatform");
		}
		
		return m_JavaClass.CallStatic<AndroidJavaObject>("sharedInstance");
	}

	public override string GetUserId ()
	{
		return string.Empty;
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
		// A numeric charge_type is converted to text with ToString, so Java receives a string.
		string sPt = obj["charge_type"].Type == JSONValueType.String ? obj["charge_type"].Str : obj["charge_type"].ToString();
		string sGoodName = obj["good_name"].Str;
		string sDesc = obj["desc"].Str;
		// The price is truncated to an int before it is sent.
		int iPrice = (int)float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture);
		
		// The price goes after the name and description and before the charge type.
		GetInstance().Call ("pay", sOrderNo, sGoodName, sDesc, iPrice, sPt);
	}
}
