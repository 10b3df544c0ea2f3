/*
 * Builds a fresh AppInfo on each GetAppInfo call with fixed merchant, app, key and server-id
 * strings; other fields keep their defaults.
 */
using UnityEngine;

public class Mhgj2DownjoyAndroidAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        AppInfo pAppInfo = new AppInfo();
		pAppInfo.m_MerchantId = "YOUR_MERCHANT_ID";
		pAppInfo.m_AppId = "YOUR_APP_ID";
		pAppInfo.m_AppKey = "YOUR_APP_KEY";
		pAppInfo.m_AppPrivate = "YOUR_APP_PRIVATE_KEY";
		pAppInfo.m_BServerId = "2";

        return pAppInfo;
    }

}
