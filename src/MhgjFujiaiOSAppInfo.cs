/*
 * Returns a new AppInfo with only its app id set; everything else keeps its default.
 */
using UnityEngine;

public class MhgjFujiaiOSAppInfo : AppInfoInterface 
{
    public override AppInfo GetAppInfo()
    {
        AppInfo pAppInfo = new AppInfo();
		pAppInfo.m_AppId = "YOUR_APP_ID";

        return pAppInfo;
    }

}
