/*
 * Returns a new AppInfo per call carrying fixed app id, private-key and channel-id strings; other
 * fields keep their defaults.
 */
using UnityEngine;

public class MhgjHMiOSAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        AppInfo pAppInfo = new AppInfo();
		pAppInfo.m_AppId = "YOUR_APP_ID";
		pAppInfo.m_AppPrivate = "YOUR_APP_PRIVATE_KEY";
        pAppInfo.m_ChannelId = "123456";
        return pAppInfo;
    }

}
