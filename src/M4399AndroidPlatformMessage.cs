/*
 * When the player is logged in, Escape starts the platform exit flow; the private handlers quit
 * the application or log debug text.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class M4399AndroidPlatformMessage : PlatformMessage
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (GetPlatformInterface().IsLogined())
			{
				GetPlatformInterface().Exit();
			}
		}
	}

	private void PlatformOnQuit()
	{
		Application.Quit();
	}
	
	private void PlatformOnDebugCode(string s)
	{
		Debug.Log (s);
	}
	
}
