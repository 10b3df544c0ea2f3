/*
 * Calls Lua functions on a later frame: scripts put a function and its frame at the same index of
 * both lists, and Update calls, disposes and drops each due entry. RemoveAll disposes the pending
 * ones without calling them.
 */
using UnityEngine;
using LuaInterface;
using System.Collections.Generic;

/// <summary>
/// 帧回调: m_Functions[i] is called once, on frame m_Frames[i]. Scripts add to both lists.
/// </summary>
public class LuaFrameCallOut : MonoBehaviour
{
    public List<LuaFunction> m_Functions = new List<LuaFunction>();
    public List<int> m_Frames = new List<int>();

    public static LuaFrameCallOut m_Instance = null;

    public static LuaFrameCallOut GetInstance()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject("LuaFrameCallOut");
            DontDestroyOnLoad(go);
            m_Instance = go.AddComponent<LuaFrameCallOut>();
        }
        return m_Instance;
    }

    public void Update()
    {
        for (int i = 0; i < m_Frames.Count; i++)
        {
            if (m_Frames[i] > Time.frameCount)
            {
                continue;
            }
            LuaFunction func = m_Functions[i];
            // The entry is removed before the call and i steps back, so the entry that shifts into
            // slot i is still checked; an entry set for frame 10 runs on frame 10 or any later
            // frame.
            m_Functions.RemoveAt(i);
            m_Frames.RemoveAt(i);
            i--;
            func.Call();
            func.Dispose();
        }
    }

    public void RemoveAll()
    {
        foreach (LuaFunction func in m_Functions)
        {
            func.Dispose();
        }
        m_Functions = new List<LuaFunction>();
        m_Frames = new List<int>();
    }
}
