/*
 * Creates a new AppInfo on each call holding a fixed app id and app key; other fields keep their
 * defaults.
 */
using UnityEngine;

public class MhgjBaiduAndroidAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        AppInfo pAppInfo = new AppInfo();
		pAppInfo.m_AppId = "YOUR_APP_ID";
		pAppInfo.m_AppKey = "YOUR_APP_KEY";

        return pAppInfo;
    }

}
