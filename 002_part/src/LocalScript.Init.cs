using UnityEngine;
using System;
using System.Collections.Generic;

public partial class LocalScript {

    /// <summary>
    /// 本地脚本: the modules that ship in Resources/LocalScript as &lt;name&gt;.lua.txt.
    /// </summary>
    public static string[] m_ScriptNames = { "init", "jsondata", "net", "gameplatform" };

    /// <summary>
    /// Fills m_Scripts once, each script stored as a pack holds it: 8 characters, then the reversed
    /// LuaDES text.
    /// </summary>
    public static void Init()
    {
        if (m_Scripts != null)
        {
            return;
        }
        Dictionary<string, string> scripts = new Dictionary<string, string>();
        foreach (string sName in m_ScriptNames)
        {
            TextAsset ta = Resources.Load("LocalScript/" + sName + ".lua") as TextAsset;
            char[] array = LuaDES.EncryptDES(ta.text).ToCharArray();
            Array.Reverse(array);
            scripts[sName] = Guid.NewGuid().ToString("N").Substring(0, 8) + new string(array);
        }
        m_Scripts = scripts;
    }
}
