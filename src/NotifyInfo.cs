using System;

/// <summary>
/// One queued local notification: a fixed time (m_AddSec below 0), or seconds from the pause.
/// </summary>
public class NotifyInfo {
	public string	m_Message;
	public int		m_AddSec;
	public DateTime	m_Time;
	public bool		m_IsRepeatDay;
}
