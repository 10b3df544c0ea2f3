/*
 * Supplies this build's app id and key in a new AppInfo on each call.
 */
using UnityEngine;

// 用于定义APP的信息
public class MhgjiToolsiOSAppInfo : AppInfoInterface
{
	public override AppInfo GetAppInfo()
	{
		AppInfo info = new AppInfo();

		info.m_AppId = "YOUR_APP_ID";
		info.m_AppKey = "YOUR_APP_KEY";
		return info;
	}
}
