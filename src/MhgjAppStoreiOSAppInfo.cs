/*
 * Builds a new AppInfo per call with a fixed app id, login URL, passport string and forget-text
 * URL; other fields stay at their defaults.
 */
using UnityEngine;

public class MhgjAppStoreiOSAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        AppInfo pAppInfo = new AppInfo();
        pAppInfo.m_AppId = "YOUR_APP_ID";
        pAppInfo.m_LoginUrl = "http://centerserver.example:11010";
		pAppInfo.m_PassPort = "YOUR_PASSPORT";
		pAppInfo.m_ForgetTextUrl = "http://game.example:8080";
        
        return pAppInfo;
    }

}
