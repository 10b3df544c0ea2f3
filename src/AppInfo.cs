/// <summary>
/// Holds channel keys and ids for one game, platform and OS; most fields stay null unless a
/// subclass of AppInfoInterface fills them.
/// </summary>
public class AppInfo {
	public string	m_CPId;			// 订单中的CP编号 
	public string	m_AppId;		// AppId 
	public string	m_SupplyId;		// 供应商编号 
	public string	m_AppKey;		// AppKey
	public string	m_WXAppId;	// 微信AppId
	public string	m_WXAppKey;	// 微信AppKey
	public string	m_AppPrivate;	// 透传信息
	public string	m_ChannelCode;	// 渠道号
	
	/// <summary>
	/// Set by InitSharedInstance before any AppInfo is built, so each new instance copies the
	/// values current at construction.
	/// </summary>
	public static string m_YWChannelCode;
	public static string m_ThePackageName;
	
	public string m_ChannelId;	// 渠道名称 
	public string m_LoginUrl;	// 游戏登录URL 
	
	public string m_PassPort;		// 91通行证 
	public string m_SecurityKey;	// 91SecurityKey 
	
	public string m_QudaoId;	// 渠道ID 
	public string m_BaiduMobAdStatId;	// 百度推广ID
	
	public string m_KDAppId;	// 酷动AppId 
	public string m_KDAgent;	// 酷动Agent 
	
	public string m_PackageName;	// 安卓包名
	
	public string m_ForgetTextUrl;		// 安卓 安锋更改密码URL
	
	public string m_GameName;	// 游戏名称 
	public string m_MerchantId;	// 商户Id 
	public string m_BServerId;	// 游戏服务器Id 
	public string m_BServerName;	// 游戏服务器名称 
	
	public string m_Location;	// 游戏所在国家 
	
	public string m_FBAppID;	// FaceBook APPID  
	
	public string m_KunlunTeam; // 昆仑团队名称
	
	// 扶壁
	public string m_PartyAppID;
	public string m_PartyAppKey;
	public string m_PartyCreateRoleEvent;
	public string m_PartyLevel5Event;
							
	// GoCPA 参数
	public string m_GoCPAAppID;
	public string m_GoCPAAdvertiserId;
	public bool	  m_GoCPAReferral;
	
	// AppsFlyer
	public string m_AppsFlyerDevKey;
	
	public string m_AppleID;
	
	// Chartboost
	public string m_ChartboostAppID;
	public string m_ChartboostAppSign;
	
	// Google ConversionID
	public string m_GoogleConversionID;
	public string m_GoogleConversionLabel;
	public string m_GoogleConversionLevel5;
	public string m_GoogleConversionPay;
	
	// Google GooglePlusID
	public string m_GooglePlusID;
	
	public AppInfo(){
		// Copies the statics at construction; changing them later does not update instances that
		// already exist.
		m_ChannelCode = m_YWChannelCode;
		m_PackageName = m_ThePackageName;
	}
}
