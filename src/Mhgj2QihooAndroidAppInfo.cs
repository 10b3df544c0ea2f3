/*
 * Returns a new AppInfo per call holding fixed app id, key and private-key strings; all other
 * fields stay at their defaults.
 */
using UnityEngine;

public class Mhgj2QihooAndroidAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        AppInfo pAppInfo = new AppInfo();
        pAppInfo.m_AppId = "YOUR_APP_ID";
        pAppInfo.m_AppKey = "YOUR_APP_KEY";
        pAppInfo.m_AppPrivate = "YOUR_APP_PRIVATE_KEY";
        return pAppInfo;
    }

}
