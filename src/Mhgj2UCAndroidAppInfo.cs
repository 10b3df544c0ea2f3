/*
 * Creates a new AppInfo on each call and sets only its CP id, app id and app key.
 */
using UnityEngine;

public class Mhgj2UCAndroidAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        AppInfo pAppInfo = new AppInfo();
        pAppInfo.m_CPId = "YOUR_CP_ID";
        pAppInfo.m_AppId = "YOUR_APP_ID";
        pAppInfo.m_AppKey = "YOUR_APP_KEY";
        return pAppInfo;
    }

}
