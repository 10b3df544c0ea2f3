/*
 * Receives every SDK callback as one JSON string, shaped as the comment below shows, and
 * dispatches it on callbackType to a handler for that event; unknown types fall through and are
 * ignored. Successful init marks the interface initialised and raises the base init event.
 * Successful login raises the login event and flags the float button for creation, which Update
 * carries out once a login is seen. Successful logout destroys the button. An exit callback with
 * code -702 quits the application, and Escape while logged in asks the platform interface to exit.
 */
using UnityEngine;
using Boomlagoon.JSON;
using LitJson;
using UnityUtility;

public class UCAndroidPlatformMessage : PlatformMessage 
{
	public bool m_NeedLogin = false;
	public bool m_NeedCreateFloat = false;
	public void OnUCGameSdkCallback(string jsonstr)
	{
		log ("UCCallbackMessage - OnUCGameSdkCallback message: jsonstr=" + jsonstr);
		
		// {code : int, callbackType : string, data : object}
		
		JsonData jsonObj = JsonMapper.ToObject(jsonstr);
		// Each branch below casts data to the type its handler takes, so the SDK must send that
		// type for that callback.
		string callbackType = (string)jsonObj["callbackType"];
		int code = (int)jsonObj["code"];
		JsonData data = jsonObj["data"];
		
		switch(callbackType)
		{
		case "InitSDK":
			OnInitResult(code, (string)data);
			break;
		case "Login":
			OnLoginResult(code, (string)data);
			break;
		case "Logout":
			OnLogout(code, (string)data);
			break;
		case "FloatMenu":
			OnFloatMenu(code, (string)data);
			break;
		case "UserCenter":
			OnUserCenter(code, (string)data);
			break;
		case "EnterUI":
			OnEnterUI(code, (string)data);
			break;
		case "Pay":
			OnPayCallback(code, data);
			break;
		case "UPointCharge":
			OnUPointCharge(code, (string)data);
			break;
		case "IsUCVip":
			OnIsUCVipResult(code, (bool)data);
			break;
		case "GetUCVipInfo":
			OnGetUCVipInfoResult(code, data);
			break;
		case "ExitSDK":
			OnExitSDK(code, (string)data);
			break;
		}
	}

	private void OnInitResult(int code, string msg)
	{
		if(code == 0)
		{
			log("init succeeded");
			GetPlatformInterface().SetInited(true);
			// SetInited runs first, so anything the init event triggers already finds the
			// interface marked as initialised.
			OnInitSDK(string.Empty);
		}
		else
		{
			log (string.Format("Failed initing UC game sdk, code={0}, msg={1}", code, msg));
		}
	}

	private void Update()
	{
		if ( Input.GetKeyDown( KeyCode.Escape) && GetPlatformInterface().IsLogined())
		{
			GetPlatformInterface().Exit();
		}
		// The float button waits for a frame where IsLogined is true, then is made only once
		// because the flag is cleared first.
		if (m_NeedCreateFloat && GetPlatformInterface().IsLogined())
		{
			m_NeedCreateFloat = false;
			UCGameSdk.createFloatButton();
			UCGameSdk.showFloatButton(0, 100, true);
		}
	}
	
	private void OnLoginResult(int code, string msg)
	{
		if(code == 0)
		{
			string sid = UCGameSdk.getSid();
			log ("login succeeded: sid=" + sid);
			m_NeedCreateFloat = true;
			OnLogin(string.Empty);
		}
		else if(code == -600) 
		{
			// Code -600 is taken as the user closing the login UI; nothing else happens.
			log ("login UI exit, back to game UI");
		}
		else
		{
			log (string.Format("Failed login, code={0}, msg={1}", code, msg));
		}
	}

	private void OnLogout(int code, string msg)
	{
		if (code == 0){
			UCGameSdk.destroyFloatButton();
			// Calls the single-string OnLogout overload, not this one.
			OnLogout(string.Empty);
		}
		else
		{
			log (string.Format("unknown error: code={0}, msg={1}", code, msg));
		}
	}

	private void OnFloatMenu(int code, string msg)
	{
		if(code == -700)
		{
			log("user opened the SDK UI");
		}
		else if (code == -701)
		{
			log("user closed the SDK UI, backed to game UI");
		}
	}

	private void OnPayCallback(int code, JsonData jsonOrder)
	{
		log(string.Format("UCCallbackMessage - OnPayCallback: code={0}", code));
	}

	private void OnUserCenter(int code, string msg){
	}
	private void OnUPointCharge(int code, string msg)
	{
		
	}

	private void OnEnterUI(int code, string msg)
	{
		
	}
	
	private void OnIsUCVipResult(int code, bool isUCVip)
	{
		
	}

	private void OnGetUCVipInfoResult(int code, JsonData jsonUCVipInfo)
	{
		
	}

	private void OnExitSDK(int code, string msg)
	{
		if(code == -702)
		{
			Application.Quit();
		}
	}

	private void log(string msg)
	{
		Debug.Log (msg);
	}
	

}
