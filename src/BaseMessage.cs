/*
 * Component that keeps a duplicate-free list of LuaScript receivers and forwards a named call with
 * its arguments to each one, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseMessage : MonoBehaviour
{
    public List<LuaScript> m_LuaScriptList = new List<LuaScript>();

    public void AddScript(LuaScript script)
    {
        if (m_LuaScriptList.Contains(script))
            return;
        m_LuaScriptList.Add(script);
    }

    public void RemoveScript(LuaScript script)
    {
        m_LuaScriptList.Remove(script);
    }

    public void ThisCallFunction(string sFunc, params object[] args)
    {
        // Iterates a copy so receivers can add or remove themselves during the call without
        // breaking the loop.
        List<LuaScript> t_Copy = new List<LuaScript>(m_LuaScriptList);
        foreach (LuaScript script in t_Copy)
        {
            script.ThisCallFunction(sFunc, args);
        }
    }
}
