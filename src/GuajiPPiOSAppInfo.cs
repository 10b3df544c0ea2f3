/*
 * Returns a new AppInfo filled with this build's fixed app id and app key strings.
 */
using UnityEngine;

public class GuajiPPiOSAppInfo : AppInfoInterface
{
	public override AppInfo GetAppInfo()
	{
		AppInfo w_AppInfo = new AppInfo();
		w_AppInfo.m_AppId = "YOUR_PP_APP_ID";
		w_AppInfo.m_AppKey = "YOUR_PP_APP_KEY";
		return w_AppInfo;
	}
}
