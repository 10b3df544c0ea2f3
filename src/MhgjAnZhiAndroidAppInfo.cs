/*
 * Returns a fresh AppInfo holding fixed app key and private-key strings; every other field is left
 * at its default.
 */
using UnityEngine;

public class MhgjAnZhiAndroidAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        AppInfo pAppInfo = new AppInfo();
        pAppInfo.m_AppKey = "YOUR_APP_KEY";
        pAppInfo.m_AppPrivate = "YOUR_APP_PRIVATE_KEY";
        return pAppInfo;
    }

}
