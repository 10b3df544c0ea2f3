/*
 * Subclasses supply an AppInfo; the base GetAppInfo always throws.
 */
using System;

public class AppInfoInterface  {
	public virtual AppInfo GetAppInfo(){
		throw new Exception("Not Implement AppInfoInterface.GetAppInfo");
	}
}
