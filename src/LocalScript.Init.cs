using UnityEngine;
using System;
using System.Collections.Generic;

public partial class LocalScript {

    /// <summary>
    /// 本地脚本: the modules that ship in Resources/LocalScript as &lt;name&gt;.lua.txt.
    /// </summary>
    public static string[] m_ScriptNames = { "init", "jsondata", "net", "gameplatform" };

    /// <summary>
    /// Fills m_Scripts once, each script as a pack holds it.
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
            scripts[sName] = PackScript(ta.text);
        }
        m_Scripts = scripts;
    }

    /// <summary>
    /// A script as a pack holds it: 8 characters, then the reversed LuaDES text.
    /// </summary>
    public static string PackScript(string sText)
    {
        char[] array = LuaDES.EncryptDES(sText).ToCharArray();
        Array.Reverse(array);
        return "00000000" + new string(array);
    }
}
