/*
 * Builds a new AppInfo on each call with only a fixed app key set.
 */
using UnityEngine;

public class MhgjGioneeAndroidAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        AppInfo pAppInfo = new AppInfo();
        pAppInfo.m_AppKey = "YOUR_APP_KEY";
        return pAppInfo;
    }

}
