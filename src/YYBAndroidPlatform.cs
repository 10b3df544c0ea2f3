/*
 * Implements the platform interface against Java methods on the current Unity player activity,
 * parameterised by the settable ePlatform property. ePlatform is passed to the Java login,
 * prefixes the user name, and is added to the login JSON together with the pay token and the pf
 * values read from Java. Payment sends the server id, the amount rounded and multiplied by ten as
 * text, and the PNG bytes of a goods image loaded by reflection, falling back to a default image
 * and then to a blank texture.
 */
using System;
using Boomlagoon.JSON;
using System.Reflection;
using UnityEngine;
using UnityUtility;

public class YYBAndroidPlatform : PlatformInterface
{
	private AndroidJavaClass m_JavaClass;
	public string ePlatform{get;set;}
	
	private AndroidJavaObject GetInstance()
	{
		if (m_JavaClass == null) {
			m_JavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");	
		}
		
		return m_JavaClass.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	public override string GetUserId()
	{
		return GetInstance().Call<string>("getUserId");
	}
	
	public override string GetUserName()
	{
		// With ePlatform "A" and user id "42" the name is "A_42".
		return ePlatform + "_" + GetUserId();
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
		GetInstance().Call("login", ePlatform);
	}
	
	public override void Logout()
	{
		GetInstance().Call("logout");
	}	
	
	public override bool IsLogined()
	{
		return GetInstance().Call<bool>("isLogined");
	}
	
	public override void GotoPlatformCenter()
	{
		m_Message.SendMessage("OnGotoMyPlatformCenter");
	}
	
	public object GetResource(string sPath)
	{
		PlatformMessage objMessage = PlatformInterface.GetMessageObject();
		
		// The type is looked up by name, and its public static GetResource is invoked with the
		// path as its only argument.
		Type t = Types.GetType("ResourceManager", "Assembly-CSharp");
		MethodInfo m = t.GetMethod("GetResource", BindingFlags.Static | 
    	                                           BindingFlags.Public | 
		                                           BindingFlags.FlattenHierarchy );
		
		return m.Invoke( null, new object[] { sPath } );
	}

	public override void PayJSON(JSONObject obj)
	{
		string strServerId = obj["server_id"].Str;
		// Adds 0.5, truncates, then multiplies by ten: "6.5" gives 7 and then "70", and "12.4"
		// gives 12 and then "120".
		string strMoney = ( ( int )( float.Parse(obj["money"].Str, System.Globalization.CultureInfo.InvariantCulture) + 0.5 ) * 10 ).ToString();
		string strGoodsId = obj["charge_type"].Type == JSONValueType.String ? obj["charge_type"].Str : obj["charge_type"].ToString();
		
		string strFile = "Textures/goodpic/" + strGoodsId;
		// The as-cast turns a missing or non-texture resource into null, which sends control into
		// the fallbacks below.
		Texture2D texItem = GetResource( strFile ) as Texture2D;
		if ( null == texItem )
		{
			texItem = GetResource( "Textures/goodpic/default" ) as Texture2D;
			if ( null == texItem )
			{
				texItem = new Texture2D( 48, 48 );
			}
		}
		
		byte[] arrImage = texItem.EncodeToPNG();
		texItem = null;
		Debug.Log( arrImage );
		
		GetInstance().Call("pay",
		                   strServerId, 
		                   strMoney, 
		                   arrImage); 
	}
	
	public string GetPayToken()
	{
		return GetInstance().Call<string>("getPayToken");
	}
	
	public override JSONObject InternalGetLoginJSON()
	{
		JSONObject jsonData = base.InternalGetLoginJSON();
		jsonData["eplat"] = ePlatform;
		jsonData["pay_token"] = GetPayToken();
		jsonData["pf"] = GetPF();
		jsonData["pfkey"] = GetPFKey();
		return jsonData;
	}
	
	public string GetPF()
	{
		return GetInstance().Call<string>("getPF");
	}
	
	public string GetPFKey()
	{
		return GetInstance().Call<string>("getPFKey");
	}
}
