/*
 * Shows the float menu once, on the first frame a login is detected, and clears its flag so later
 * frames skip it.
 */
using UnityEngine;
using UnityUtility;

public class YaowanAndroidPlatformMessage : PlatformMessage 
{
	public bool m_NoCreateFloat = true;
	
	private void Update()
	{
		if (m_NoCreateFloat && GetPlatformInterface().IsLogined())
		{
			m_NoCreateFloat = false;
			GetPlatformInterface().ShowFloatMenu();
		}
	}

}
