/*
 * Wraps a Java speech-recognition plugin behind static methods, so game code needs no reference to
 * it. GetInstance finds or creates a GameObject named by BAIDUVOICE_MESSAGE_OBJECT, attaches this
 * component to it and caches it. Outside the editor, each static entry point forwards through a
 * private Internal method to the Java singleton. The public On… methods relay callbacks as Unity
 * messages, mostly to the GameObject named "Game".
 */
using UnityEngine;

public class BaiduVoice: MonoBehaviour
{
	/// <summary>
	/// Cached component; once it is set, GetInstance skips the scene search and AddComponent.
	/// </summary>
	private static BaiduVoice m_Instance;

	private AndroidJavaClass m_JavaClass;


	/// <summary>
	/// Sample rates in hertz for SetSampleRate; StartRecognitionByBuffer uses the 8 kHz value.
	/// </summary>
	public static int SAMPLE_RATE_8K = 8000;
	public static int SAMPLE_RATE_16K = 16000;

	/// <summary>
	/// Name of the scene object that hosts this component and its public On… handlers.
	/// </summary>
	public static string BAIDUVOICE_MESSAGE_OBJECT = "BaiduVoice";
	
	/// <summary>
	/// Finds the named object or creates it, then attaches a new component and caches that
	/// component for later calls.
	/// </summary>
	public static BaiduVoice GetInstance()
	{
		if (m_Instance == null)
		{
			GameObject oMyMessage = GameObject.Find(BAIDUVOICE_MESSAGE_OBJECT);
			if (oMyMessage == null)
			{
				oMyMessage = new GameObject(BAIDUVOICE_MESSAGE_OBJECT);
			}

			m_Instance = oMyMessage.AddComponent<BaiduVoice>();
		}
		return m_Instance;
	}
	

	/// <summary>
	/// Switches away from the default audio source and sets 8 kHz before it pushes the bytes and
	/// starts recognition, in that order.
	/// </summary>
	public static void StartRecognitionByBuffer(byte[] data, int size, int offset = 0)
	{
		BaiduVoice.SetUseDefaultAudioSource(false);
		BaiduVoice.SetSampleRate(BaiduVoice.SAMPLE_RATE_8K);
		BaiduVoice.FeedAudioBuffer(data, size, offset);
		BaiduVoice.StartRecognition();
	}


	public static void InitSDK(string sAppKey, string sSecretKey)
	{
		// The editor has no Java runtime, so each static entry point returns here without ever
		// creating the GameObject.
		if (Application.isEditor)
		{
			return;
		}

		GetInstance().InternalInitSDK(sAppKey, sSecretKey);
	}

	public static void StartRecognition()
	{
		if (Application.isEditor)
		{
			return;
		}

		GetInstance().InternalStartRecognition();
	}

	public static void SpeakFinish()
	{
		if (Application.isEditor)
		{
			return;
		}

		GetInstance().InternalSpeakFinish();
	}

	public static void CancelRecognize()
	{
		if (Application.isEditor)
		{
			return;
		}

		GetInstance().InternalCancelRecognize();
	}

	public static void FeedAudioBuffer(byte[] data, int size, int offset)
	{
		if (Application.isEditor)
		{
			return;
		}

		GetInstance().InternalFeedAudioBuffer(data, size, offset);

	}

	public static void SetUseDefaultAudioSource(bool flag)
	{
		if (Application.isEditor)
		{
			return;
		}

		GetInstance().InternalSetUseDefaultAudioSource(flag);
	}

	public static void SetSampleRate(int rate)
	{
		if (Application.isEditor)
		{
			return;
		}

		GetInstance().InternalSetSampleRate(rate);
	}




	/// <summary>
	/// Loads the Java class once per component, then asks for its sharedInstance on every call.
	/// </summary>
	private AndroidJavaObject SharedInstance()
	{
		if (m_JavaClass == null)
		{
			m_JavaClass = new  AndroidJavaClass ("com.griffin.android.plugins.baiduvoice.BaiduVoice");
		}

		return m_JavaClass.CallStatic<AndroidJavaObject> ("sharedInstance");
	}

	private void InternalInitSDK(string sAppKey, string sSecretKey)
	{
		SharedInstance ().Call ("initSDK", sAppKey, sSecretKey);
	}
	private void InternalStartRecognition()
	{
		SharedInstance ().Call ("startRecognition");
	}
	private void InternalSpeakFinish()
	{
		SharedInstance ().Call ("speakFinish");
	}
	private void InternalCancelRecognize()
	{
		SharedInstance ().Call ("cancelRecognize");
	}
	private void InternalFeedAudioBuffer(byte[] data, int size, int offset)
	{
		SharedInstance ().Call ("feedAudioBuffer", data, size, offset);
	}
	private void InternalSetUseDefaultAudioSource(bool flag)
	{
		SharedInstance ().Call ("setUseDefaultAudioSource", flag);
	}
	private void InternalSetSampleRate(int rate)
	{
		SharedInstance ().Call ("setSampleRate", rate);
	}
	
	private void InternalSetLanguage(string Language)
	{
		SharedInstance ().Call ("setLanguage", Language);
	}
	private void InternalSetAccessToken(string token)
	{
		SharedInstance ().Call ("setAccessToken", token);
	}
	private void InternalSetVad_version(int version)
	{
		SharedInstance ().Call ("setVad_version", version);
	}
	private void InternalSetmEnableCompress(bool flag)
	{
		SharedInstance ().Call ("setmEnableCompress", flag);
	}
	private void InternalSetmEnableVAD(bool flag)
	{
		SharedInstance ().Call ("setmEnableVAD", flag);
	}

	///////////////////////////////////////////////////////////
	//Callback
	///////////////////////////////////////////////////////////
	public void OnStartRecognitionError(string sCode)
	{
		// Unlike the other callbacks, this one goes to the main camera, not to the "Game" object.
		Camera.main.SendMessage ("OnStartRecognitionError", sCode);
	}

	public void OnStartRecording(string sResult)
	{
		// Each relay looks up "Game" by name on every callback. If no such object exists, Find
		// returns null and the SendMessage call throws.
		GameObject.Find("Game").SendMessage("OnStartRecording", sResult);
	}
	public void OnSpeechStart()
	{
		GameObject.Find("Game").SendMessage("OnSpeechStart");
	}
	
	public void OnSpeechEnd()
	{
		GameObject.Find("Game").SendMessage("OnSpeechEnd");
	}	
	
	public void OnSpeechFinish(string sResult)
	{
		GameObject.Find("Game").SendMessage("OnSpeechFinish", sResult);
	}
	
	public void OnUpdateResults(string sResult)
	{
		GameObject.Find("Game").SendMessage("OnUpdateResults", sResult);
	}
	public void OnError(string sResult)
	{
		GameObject.Find("Game").SendMessage("OnError", sResult);
	}
	public void OnNetworkStatusChange(string sResult)
	{
		GameObject.Find("Game").SendMessage("OnNetworkStatusChange", sResult);
	}
	public void OnClientStatusChange(string sResult)
	{
		GameObject.Find("Game").SendMessage("OnClientStatusChange", sResult);
	}
}
