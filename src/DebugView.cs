using UnityEngine;
using System.IO;

/// <summary>
/// 日志输出. FlushAddLog also appends the line to persistentDataPath/debug.log at once, so the last
/// step reached before a crash is kept.
/// </summary>
public class DebugView
{
    public static void Log(string sLog)
    {
        Debug.Log(sLog);
    }

    public static void LogError(string sLog)
    {
        Debug.LogError(sLog);
    }

    public static void LogException(System.Exception e)
    {
        Debug.LogException(e);
    }

    public static void FlushAddLog(string sLog)
    {
        Debug.Log(sLog);
        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(Application.persistentDataPath + "/debug.log", sLog + "\n");
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }
}
