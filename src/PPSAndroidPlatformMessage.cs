using UnityEngine;

public class PPSAndroidPlatformMessage : PlatformMessage 
{
	public int m_ExitFrame = 0;
	
	public void OnExitGame(string sResult)
	{
		Application.Quit();
	}

	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) 
			&& GetPlatformInterface().IsLogined()
			&& m_ExitFrame <= 0)
		{
			// A press within five frames of the last Exit call is held back.
			m_ExitFrame = 5;
			GetPlatformInterface().Exit();
        }

        //此代码为了解决PPS安卓平台bug(连续调用两次exit)
        if (m_ExitFrame > 0)
        {
			m_ExitFrame--;
		}
	}	
}
