/*
 * Builds a new AppInfo on each call with fixed app id, KD agent and KD app id strings; other
 * fields keep their defaults.
 */
using UnityEngine;

public class MhgjKDAndroidAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        AppInfo pAppInfo = new AppInfo();
        pAppInfo.m_AppId = "YOUR_APP_ID";
        pAppInfo.m_KDAgent = "YOUR_KD_AGENT";
		pAppInfo.m_KDAppId = "YOUR_APP_ID";
        return pAppInfo;
    }

}
