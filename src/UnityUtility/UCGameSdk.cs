/*
 * Forwards each call to the Java GamePlatform object for the UC channel, passing the arguments on
 * in the same order. GetInstance caches the Java class on first use but asks it for sharedInstance
 * on every call, so each method reaches whatever instance the Java side returns then. getSid is
 * the only call that returns a value.
 */
using UnityEngine;

namespace UnityUtility
{
	/// <summary>
	/// Bridge to the UC SDK's Java GamePlatform singleton; UCAndroidPlatform and its message class call
	/// these statics.
	/// </summary>
	public class UCGameSdk : PlatformInterface
	{
		private static AndroidJavaClass m_JavaClass;

		private static AndroidJavaObject GetInstance()
		{
			if (m_JavaClass == null)
			{
				m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplatform.uc.GamePlatform");
			}

			return m_JavaClass.CallStatic<AndroidJavaObject>("sharedInstance");
		}

		public static void InternalInitSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId,
			string serverName, bool enablePayHistory, bool enableLogout)
		{
			GetInstance().Call("initSDK", debugMode, logLevel, cpId, gameId, serverId, serverName, enablePayHistory, enableLogout);
		}

		public static void login(bool enableGameAccount, string gameAccountTitle)
		{
			GetInstance().Call("login", enableGameAccount, gameAccountTitle);
		}

		public static void logout()
		{
			GetInstance().Call("logout");
		}

		public static void enterUserCenter()
		{
			GetInstance().Call("enterUserCenter");
		}

		public static string getSid()
		{
			return GetInstance().Call<string>("getSid");
		}

		public static void exitSDK()
		{
			GetInstance().Call("exitSDK");
		}

		public static void createFloatButton()
		{
			GetInstance().Call("createFloatButton");
		}

		public static void showFloatButton(int x, int y, bool visible)
		{
			GetInstance().Call("showFloatButton", x, y, visible);
		}

		public static void destroyFloatButton()
		{
			GetInstance().Call("destroyFloatButton");
		}

		public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId,
			string roleName, string grade, string customInfo, string notifyUrl)
		{
			// amount goes over as a Java float and serverId as an int, so the Java method has to
			// take these types in this order for the call to be found.
			GetInstance().Call("pay", allowContinuousPay, amount, serverId, roleId, roleName, grade, customInfo, notifyUrl);
		}
	}
}
