using UnityEngine;
using System.Collections.Generic;
using System;

public class LocalNotify : MonoBehaviour
{
	// -----------------------------------------------
	#region [ System Method ]

	private static List<NotifyInfo> m_NotifyList = new List<NotifyInfo>();
	static GameObject m_NotifyObject = null;

	//-- NotificationMessage (Android)
	static AndroidJavaClass m_JavaClass = null;

	// Queue a notification to be delivered at the given hour of today.
	public static void AddNotification(string message, int hour, bool isRepeatDay = false) {
		DateTime date = DateTime.Now;
		AddNotification2(message, new DateTime(date.Year, date.Month, date.Day, hour, 0, 0), isRepeatDay);
	}
	
	public static void AddNotification2(string message, DateTime newDate, bool isRepeatDay = false) {
		if(m_NotifyObject == null) {
			m_NotifyObject = new GameObject("LocalNotification");
			m_NotifyObject.AddComponent<LocalNotify>();
		}

		NotifyInfo info = new NotifyInfo();
		info.m_Message = message;
		info.m_AddSec = -1;
		info.m_Time = newDate;
		info.m_IsRepeatDay = isRepeatDay;
		m_NotifyList.Add(info);
	}
	
	public static void AddNotification3(string message, int addsec, bool isRepeatDay = false) {
		if(m_NotifyObject == null) {
			m_NotifyObject = new GameObject("LocalNotification");
			m_NotifyObject.AddComponent<LocalNotify>();
		}
		
		NotifyInfo info = new NotifyInfo();
		info.m_Message = message;
		info.m_AddSec = addsec;
		info.m_IsRepeatDay = isRepeatDay;
		m_NotifyList.Add(info);
	}

	public static void ClearAll() {
		m_NotifyList.Clear();
	}

	public static void NotificationMessage(string message, int hour, bool isRepeatDay = false)
	{
		DateTime date = DateTime.Now;
		DateTime newDate = new DateTime(date.Year, date.Month, date.Day, hour, 0, 0);
		NotificationMessage(message, newDate, isRepeatDay);
	}

	public static void NotificationMessage(string message, DateTime newDate, bool isRepeatDay = false) {
		if (newDate > DateTime.Now) {
			int sendsec = (int)(newDate - DateTime.Now).TotalSeconds;

	#if UNITY_ANDROID && !UNITY_EDITOR
			if(m_JavaClass == null) {
				m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplugins.helper.LocalNotify");
			}
			m_JavaClass.CallStatic("startAlarm", message, sendsec, isRepeatDay);
	#endif
		}
	}

	void Awake() {
		CleanNotification();
	}

	void OnApplicationPause(bool paused) {
		if(paused) {
			// Pause시 스케줄 등록
			foreach(NotifyInfo info in m_NotifyList) {
				if (info.m_AddSec < 0) {
					NotificationMessage(info.m_Message, info.m_Time, info.m_IsRepeatDay);
				} else {
					NotificationMessage(info.m_Message, DateTime.Now.AddSeconds(info.m_AddSec), info.m_IsRepeatDay);
				}
			}
		} else {
			// Resumse시 초기화
			CleanNotification();
		}
	}

	void CleanNotification() {
	#if UNITY_ANDROID && !UNITY_EDITOR
		if(m_JavaClass == null) {
			m_JavaClass = new AndroidJavaClass("com.griffin.android.gameplugins.helper.LocalNotify");
		}
		m_JavaClass.CallStatic("cancelAlarm");
	#endif
	}

	#endregion

}
