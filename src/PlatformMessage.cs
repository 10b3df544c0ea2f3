/*
 * Each On method re-sends its call with SendMessage as a PlatformOn-prefixed message to every
 * component on the same GameObject, passing the result string through where it takes one.
 * Game-specific components added alongside it handle those messages.
 */
using UnityEngine;

public class PlatformMessage : MonoBehaviour {
	
	/// <summary>
	/// Set by CreateMessageObject right after this component is added.
	/// </summary>
	private PlatformInterface m_Interface;
	
	public void SetPlatformInterface( PlatformInterface pInterface ){
		m_Interface = pInterface;
	}
	
	public PlatformInterface GetPlatformInterface(){
		return m_Interface;
	}
	
	/// <summary>
	/// SendMessage requires a receiver by default, so Unity logs an error if no component on this
	/// object has the matching method.
	/// </summary>
	public void OnLogin( string sResult ){
		gameObject.SendMessage("PlatformOnLogin",sResult);
	}

	public void OnLoginError( string sResult ){
		gameObject.SendMessage("PlatformOnLoginError",sResult);
	}	
	
	public void OnLogout( string sResult ){
		gameObject.SendMessage("PlatformOnLogout", sResult);
	}
	
	public void OnSwitchAccount( string sResult ){
		gameObject.SendMessage("PlatformOnSwitchAccount", sResult);
	}
	
	public void OnQuickReg( string sResult ){
		gameObject.SendMessage("PlatformOnQuickReg", sResult);
	}
	
	public void OnReg( string sResult ){
		gameObject.SendMessage("PlatformOnReg", sResult);
	}
	
	public void OnRegError( string sResult ){
		gameObject.SendMessage("PlatformOnRegError", sResult);
	}
	
	public void OnPay( string sResult ){
		gameObject.SendMessage("PlatformOnPay", sResult);
	}
	
	public void OnErrorCode( string sResult ){
		gameObject.SendMessage("PlatformOnErrorCode", sResult);
	}	

	public void OnDebugCode( string sResult ){
		gameObject.SendMessage("PlatformOnDebugCode", sResult);
	}	

	/// <summary>
	/// These notifications carry no argument, and OnQuit also drops its sResult.
	/// </summary>
	public void OnGotoMyPlatformCenter( ){
		gameObject.SendMessage("PlatformOnGotoMyPlatformCenter");
	}
	
	public void OnExit(){
		gameObject.SendMessage("PlatformOnExit");
	}

	public void OnQuit( string sResult )
	{
		gameObject.SendMessage("PlatformOnQuit");
	}

	public void OnRecharge(string sResult){
		gameObject.SendMessage("PlatformOnRecharge", sResult);
	}

	public void OnInitSDK(string sResult){
		gameObject.SendMessage("PlatformOnInitSDK", sResult);
	}
}
