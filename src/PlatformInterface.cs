/*
 * Creates and holds one platform SDK adapter, chosen by reflection from a game, platform and OS
 * name that are read from a GamePlatformConfig text resource or passed in. InitSharedInstance must
 * run first. It stores the channel and package values on AppInfo, instantiates the class named
 * platform+OS+Platform, and builds the persistent GamePlatform GameObject whose PlatformMessage
 * component receives callbacks. Subclasses override the virtual SDK calls, and the JSON-string
 * wrappers parse their input and forward it to them. Several base methods throw until they are
 * overridden.
 */
using System;
using UnityEngine;
using System.IO;
using System.Reflection;
using Boomlagoon.JSON;

public class PlatformInterface {
	/// <summary>
	/// Name of the GameObject that CreateMessageObject finds or creates, and also the suffix of the
	/// extra component class name added to it.
	/// </summary>
	public static string PLATFORM_MESSAGE_OBJECT = "GamePlatform";
	
	/// <summary>
	/// Single adapter instance, set once by InitSharedInstance and reused by every later call.
	/// </summary>
	protected static PlatformInterface 	m_Interface = null;
	/// <summary>
	/// Set only when CreateMessageObject adds the platform message component.
	/// </summary>
	protected static PlatformMessage	m_Message = null;
	
	protected bool						m_Inited = false;
	
	// 游戏名称
	private string						m_GameName;
	private string						m_OS;
	private string						m_Platform;
	
	/// <summary>
	/// Replaced as a whole by SetLoginArgsJSON; starts as an empty object.
	/// </summary>
	public JSONObject					m_LoginArgs = new JSONObject();
	
	private static string AdjusClsName( string sClsName ){
		return sClsName;
	}
	
	// 默认根据GamePlatformConfig.txt配置文件创建GetSharedInstance()
	public static PlatformInterface InitSharedInstanceByConfigFile(){
		// 从Resource下的GamePlatformConfig.txt读取配置文件 
		TextAsset txtAsset = (TextAsset)Resources.Load("GamePlatformConfig", typeof(TextAsset));
		// The GamePlatformConfig text asset must exist; its text is copied before the asset is
		// unloaded.
		string sConfigText = txtAsset.text;
		Resources.UnloadAsset(txtAsset);
		
		StringReader sr = new StringReader(sConfigText);
		
		string sGameName = string.Empty;
		string sPlatform = string.Empty;
		string sOS = string.Empty;
		string sYWChannelCode = string.Empty;
		string sPackageName = string.Empty;
		
		string aSLine = sr.ReadLine();
		// Parsing stops at the end of the text or at the first empty line, so keys after a blank
		// line are ignored.
		while( !string.IsNullOrEmpty(aSLine) ){
			// Only the parts before and after the first '=' are used, and all spaces are removed
			// from both, e.g. "Game Name = My Game" gives key GameName and value MyGame; a second
			// '=' cuts the value there.
			string[] aSTmp = aSLine.Split( new char[]{'='} );
			
			if( aSTmp.Length >= 2 ){
				string sLeft = aSTmp[0].Replace(" ", string.Empty);
				string sRight = aSTmp[1].Replace(" ", string.Empty);
				
				// Unrecognized keys are ignored, and keys never seen stay empty strings.
				if( sLeft == "GameName" ){
					sGameName = sRight;
				} else if( sLeft == "OS" ){
					sOS = sRight;
				} else if( sLeft == "PlatformName" ){
					sPlatform = sRight;
				} else if( sLeft == "YWChannelCode" ){
					sYWChannelCode = sRight;
				} else if( sLeft == "PackageName" ){
					sPackageName = sRight;
				}
			}
			
			aSLine = sr.ReadLine();
		}
		
		sr.Close();
		
		return InitSharedInstance( sGameName, sPlatform, sOS, sYWChannelCode, sPackageName );
	}
	
	/// <summary>
	/// Needs InitSharedInstance to have set m_Interface and only acts in play mode; otherwise it
	/// returns without creating anything.
	/// </summary>
	public static void CreateMessageObject(){
		if( m_Interface == null ){
			return;
		}
		
		if( !Application.isPlaying ){
			return ;
		}
		
		string sGameName = m_Interface.m_GameName;
		string sPlatform = m_Interface.m_Platform;
		string sOS       = m_Interface.m_OS;
		
		GameObject gameObj = GameObject.Find(PLATFORM_MESSAGE_OBJECT);
		if( gameObj == null ){
			gameObj = new GameObject( PLATFORM_MESSAGE_OBJECT );
		}
		// Keeps the callback receiver alive across scene loads.
		GameObject.DontDestroyOnLoad(gameObj);
		
		// The component class name is platform+OS+PlatformMessage, e.g. Demo and Android give
		// DemoAndroidPlatformMessage; the check keeps repeated calls from adding duplicates.
		string sClsName = AdjusClsName( sPlatform + sOS + "PlatformMessage" );
		if( gameObj.GetComponent(sClsName) == null ){
			// The added component is cast to PlatformMessage and linked back to the adapter so
			// callbacks can reach it.
			m_Message = gameObj.AddComponent( sClsName ) as PlatformMessage;
			m_Message.SetPlatformInterface(m_Interface);
			
			// 为当前对象添加额外的Message Object
			gameObj.AddComponent( sGameName + sPlatform + sOS + PLATFORM_MESSAGE_OBJECT );
		}
	}
	
	// 获取当前平台单件对象
	public static PlatformInterface InitSharedInstance( 
		string sGameName, string sPlatform, string sOS, 
		string sYWChannelCode = "", string sPackageName = "" )
	{
		// Stored before any AppInfo is built, because the AppInfo constructor copies these statics
		// into each new instance.
		AppInfo.m_YWChannelCode = sYWChannelCode;
		AppInfo.m_ThePackageName = sPackageName;
		
		// The adapter class is platform+OS+Platform, looked up through Types.GetType in
		// Assembly-CSharp and then in Assembly-CSharp-firstpass.
		string sClsName = AdjusClsName( sPlatform + sOS + "Platform" );
		
		Type clsType = Types.GetType( sClsName, "Assembly-CSharp" );
		if( clsType == null )
		{
			clsType = Types.GetType( sClsName, "Assembly-CSharp-firstpass" );
		}	
		
		// Only the first call creates the instance; later calls keep it but overwrite its game,
		// platform and OS names.
		if( m_Interface == null ){
			m_Interface = clsType.Assembly.CreateInstance( sClsName ) as PlatformInterface;
		}
		
		m_Interface.m_GameName = sGameName;
		m_Interface.m_Platform = sPlatform;
		m_Interface.m_OS = sOS;
		
		CreateMessageObject();
		
		return m_Interface;
	}
	
	public static PlatformInterface GetSharedInstance(){
		return m_Interface;
	}
	
	public static PlatformMessage GetMessageObject(){
		return m_Message;
	}
	
	/// <summary>
	/// Builds a new provider on every call from the class named game+platform+OS+AppInfo, searched
	/// in the same two assemblies, and returns what its GetAppInfo gives.
	/// </summary>
	public static AppInfo GetAppInfo( string sGameName, string sPlatform, string sOS ){
		string sClsName = sGameName + sPlatform + sOS + "AppInfo";
		
		Type clsType = Types.GetType( sClsName, "Assembly-CSharp" );
		if( clsType == null )
		{
			clsType = Types.GetType( sClsName, "Assembly-CSharp-firstpass" );
		}	
		
		AppInfoInterface appInfo = clsType.Assembly.CreateInstance( sClsName ) as AppInfoInterface;
		return appInfo.GetAppInfo();
	}
	
	public AppInfo GetAppInfo(){
		return GetAppInfo( m_GameName, m_Platform, m_OS );
	}
	
	/// <summary>
	/// Requires InitSharedInstance to have run; delegates to the adapter's overridable
	/// InternalGetLoginJSON.
	/// </summary>
	public static JSONObject GetLoginJSON(){
		return m_Interface.InternalGetLoginJSON();
	}
	
	public virtual string GetOS(){
		return m_OS;
	}
	
	public virtual string GetPlatformName(){
		return m_Platform;
	}
	
	public virtual string GetGameName(){
		return m_GameName;
	}
	
	/// <summary>
	/// User id, name and token default to empty values or do nothing, while SetIsLogined and
	/// GetToken throw unless overridden.
	/// </summary>
	public virtual void SetUserId( string sUserId ){
	}
	
	public virtual string GetUserId(){
		return string.Empty;
	}
	
	public virtual void SetIsLogined( bool isLogined ){
		throw new Exception("Not Implement PlatformInterface.SetIsLogined");
	}
	
	public virtual string GetUserName(){
		return string.Empty;
	}
	
	public virtual void SetToken( string sToken ){
	}
	
	public virtual string GetToken(){
		throw new Exception("Not Implement PlatformInterface.GetToken");
	}

	// 初始化平台接口
	public virtual void InitSDK(){
	}

	// 登录平台
	public virtual void Login(){
		throw new Exception("Not Implement PlatformInterface.Login");
	}
	
	// 登出平台
	public virtual void Logout(){
		throw new Exception("Not Implement PlatformInterface.Logout");
	}
	
	// 切换账号
	public virtual void SwitchAccount(){
		throw new Exception("Not Implement PlatformInterface.SwitchAccount");
	}
	
	// 游客快速登录接口
	public virtual void QuickReg(){
		throw new Exception("Not Implement PlatformInterface.QuickReg");
	}	

	// 绑定账号
	public virtual void BindAcc(){
	}	

	// 平台登录校验
	public virtual bool IsLogined(){
		throw new Exception("Not Implement PlatformInterface.IsLogined");
	}
	
	public virtual void PayJSON( JSONObject obj ){
		throw new Exception("Not Implement PlatformInterface.PayJSON");
	}
	
	/// <summary>
	/// Parses the string and hands the object to the overridable PayJSON, which throws in this base
	/// class.
	/// </summary>
	public void Pay( string sJsonStr ){
		PayJSON( JSONObject.Parse(sJsonStr) );
	}
	
	// 进入平台中心界面
	public virtual void GotoPlatformCenter(){
		throw new Exception("Not Implement PlatformInterface.GotoPlatformCenter");
	}
	
	// 进入游戏后通知平台
	public virtual void NotifyAfterEnterGameJSON( JSONObject obj ){
	}
	
	// 创建角色通知平台
	public virtual void NotifyAfterCreateRoleJSON( JSONObject obj ){
	}
	
	// 角色信息改变通知平台
	public virtual void NotifyAfterRoleInfoChangeJSON( JSONObject obj ){
	}
	
	/// <summary>
	/// Each string wrapper parses JSON and forwards it to its JSON overload; the base overloads do
	/// nothing.
	/// </summary>
	public void NotifyAfterRoleInfoChange( string sJsonStr ){
		NotifyAfterRoleInfoChangeJSON(JSONObject.Parse(sJsonStr));
	}
	
	public void NotifyAfterEnterGame( string sJsonStr ){
		NotifyAfterEnterGameJSON(JSONObject.Parse(sJsonStr));
	}
	
	public void NotifyAfterCreateRole( string sJsonStr ){
		NotifyAfterCreateRoleJSON(JSONObject.Parse(sJsonStr));
	}

	public virtual void Exit(){
	}
	
	public void SetInited( bool bInited ){
		m_Inited = bInited ;
	}
	
	public bool IsInited(){
		return m_Inited;
	}
	
	// 平台插件的统一入口
	public void PlatformInitSDK()
	{
		// Guards so InitSDK runs once. The flag is set only after InitSDK returns, so an exception
		// leaves it false and a later call retries.
		if( IsInited() ){
			return;
		}
		
		InitSDK();
		
		SetInited( true );
	}
	
	// 显示悬浮菜单
	public virtual void ShowFloatMenu()
	{
	}
	
	// 隐藏悬浮菜单
	public virtual void HideFloatMenu()
	{
	}

	// 获取游戏版本号
	public string GetVerStr(){
		// Reads the public static APP_VERSION field of a class named Config in Assembly-CSharp by
		// reflection.
		Type gameCfgCls = Types.GetType("Config", "Assembly-CSharp" );
		FieldInfo fverStr = gameCfgCls.GetField("APP_VERSION", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
		return (string)fverStr.GetValue(null);
	}

	public virtual JSONObject InternalGetLoginJSON(){
		JSONObject data = new JSONObject();
		
		// Lower-cases os, platform and game_name. GetToken must be overridden, or this throws in
		// the base class.
		data["os"] = GetOS().ToLower();
		data["platform"] = GetPlatformName().ToLower();
		data["user_id"] = GetUserId();
		data["user_name"] = GetUserName();
		data["token"] = GetToken();
		data["game_name"] = GetGameName().ToLower();
		data["device_model"] = DeviceInfo.GetDeviceModel();
		data["sys_ver"] = DeviceInfo.GetSystemVersion();
		data["memory"] = DeviceInfo.GetValidateMemory();
		data["MAC"] = DeviceInfo.GetMAC();
		data["ver"] = Version.m_Version;
		// Builds a fresh AppInfo each time. Its ywcode is m_ChannelCode, copied from the
		// YWChannelCode passed to InitSharedInstance unless the provider changes it.
		AppInfo appInfo = this.GetAppInfo();
		data["ywcode"] = appInfo.m_ChannelCode;
		
		return data;
	}	
	
	public void SetLoginArgs( string sJson ){
		SetLoginArgsJSON( JSONObject.Parse(sJson) );
	}
	
	public virtual void SetLoginArgsJSON( JSONObject obj ){
		m_LoginArgs = obj;
	}
	
	public virtual void CommitAllOrder(){
	}
}
