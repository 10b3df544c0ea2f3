using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh play session of the engine stand-in, as the host does.
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// Found once per process by walking up from the build output; used as dataPath so tests read
    /// the project's own files.
    /// </summary>
    public static readonly string Root = FindRoot();
    protected List<string> Log = new List<string>();
    /// <summary>
    /// A new GUID per test instance (format "N", 32 hex digits), so the persistent and
    /// streaming-assets folders never carry files from one test into another.
    /// </summary>
    protected string TempDir = Path.Combine(Path.GetTempPath(), "mhgj2-tests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Kept so that Dispose can remove exactly this handler; otherwise earlier tests' handlers
    /// would keep filling their old lists.
    /// </summary>
    private Action<string, string> m_Logger;

    protected EngineTest()
    {
        EngineLoop.Reset();
        Application.isEditor = true;
        Application.isPlaying = true;
        Application.platform = RuntimePlatform.WindowsEditor;
        Application.dataPath = Root;
        Application.persistentDataPath = Path.Combine(TempDir, "persistent");
        Application.streamingAssetsPath = Path.Combine(TempDir, "StreamingAssets");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.targetFrameRate = -1;
        Application.openedUrls.Clear();
        Application.quitRequested = false;
        Input.keysDown.Clear();
        Input.keysHeld.Clear();
        AndroidJavaObject.ClearAll();
        UICamera.list.Clear();
        UICamera.genericEventHandler = null;
        EasyTouch.ClearEasyTouchHandler();
        ResourceManager.m_Name2Object.Clear();
        ResourceManager.m_Name2Dependencies.Clear();
        LuaProxy.m_Instance = null;
        MyAssetBundle.m_Instance = null;
        UILoading.m_SureDownload = false;
        SetStatic(typeof(PlatformInterface), "m_Interface", null);
        SetStatic(typeof(PlatformInterface), "m_Message", null);
        // Log is locked on every write and read, here and in Logged and LoggedCount.
        m_Logger = (kind, text) => { lock (Log) Log.Add(text); };
        Debug.logged += m_Logger;
    }

    public virtual void Dispose()
    {
        Debug.logged -= m_Logger;
        if (Connection.m_Instance != null) Connection.m_Instance.Disconnect(true);
        EngineLoop.Reset();
        // DirectoryNotFoundException derives from IOException, so a test that never created
        // TempDir still disposes cleanly.
        try { Directory.Delete(TempDir, true); } catch (IOException) { }
    }

    protected static void SetStatic(Type t, string field, object value)
    {
        // Finds public and non-public static fields. A wrong name makes GetField return null and
        // the call throw.
        t.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    // LuaProxy on a boot object, with the local scripts listed as MyAssetBundle's version info says.
    protected LuaProxy BootLua()
    {
        GameObject boot = new GameObject("boot");
        LuaProxy proxy = boot.AddComponent<LuaProxy>();
        GameObject holder = new GameObject("versions");
        holder.SetActive(false);
        MyAssetBundle.m_Instance = holder.AddComponent<MyAssetBundle>();
        // The version info lists LocalScript; BuildNamespace's test clears it to see the other
        // path.
        MyAssetBundle.m_Instance.m_VersionInfo = new Dictionary<string, string> { { "LocalScript", "1" } };
        return proxy;
    }

    protected bool Logged(string text)
    {
        lock (Log) return Log.Contains(text);
    }

    protected int LoggedCount(string text)
    {
        lock (Log) return Log.FindAll(l => l == text).Count;
    }

    // A pack entry as Require and JsonDownloader read it: 8 characters, then the reversed LuaDES text.
    protected static string Pack(string text)
    {
        return LocalScript.PackScript(text);
    }

    private static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
