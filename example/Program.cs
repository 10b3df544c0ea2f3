// The host's part: what Unity does when it loads the first scene in the Editor's play mode. It starts
// the patch-server stand-in, sets the engine up, creates the boot object with LuaProxy and MyAssetBundle,
// and runs frames until init.StartGame has run.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Assembly-CSharp.csproj")))
        {
            root = Path.GetDirectoryName(root);
        }

        using (new PatchServer(Path.Combine(root, "stubs", "PatchServer", "www"), 8765))
        {
            Application.isEditor = true;
            Application.isPlaying = true;
            Application.platform = RuntimePlatform.WindowsEditor;
            Application.dataPath = root;
            Application.streamingAssetsPath = Path.Combine(root, "StreamingAssets");
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "mhgj2-persistent");

            GameObject boot = new GameObject("boot");
            boot.AddComponent<LuaProxy>();
            boot.AddComponent<MyAssetBundle>();

            bool started = false;
            Debug.logged += (kind, text) => started |= text == "init.StartGame";
            EngineLoop.RunUntil(() => started, 30 * 60);
            Debug.Log(started ? "example: init.StartGame has run" : "example: the game did not start within a minute");
            return started ? 0 : 1;
        }
    }
}
