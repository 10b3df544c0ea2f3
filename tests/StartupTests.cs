/*
 * Runs the game's startup against a PatchServer on a free loopback port, serving a www folder
 * under the temp directory, with the game's Resources copied into a folder that becomes
 * Application.dataPath. Each booting test writes its own local Version.txt and patch files, adds
 * LuaProxy and MyAssetBundle to a GameObject, then watches the log for init.StartGame and
 * jsondata.Set lines. Other tests leave the boot out and drive MyAssetBundle and ResourceManager
 * directly, filling the version tables by hand. The constructor serves the server list and
 * announcement for every test, and some tests replace them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

// The start against the patch-server stand-in, with the game's resources and a Version of the test's own.
public class StartupTests : EngineTest
{
    private int m_Port;
    private PatchServer m_Server;
    private string m_Www;
    private string m_Game;

    public StartupTests()
    {
        // Binding to port 0 lets the system pick a free port; stopping the listener at once leaves
        // it for the patch server.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        m_Port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        m_Www = Path.Combine(TempDir, "www");
        m_Server = new PatchServer(Directory.CreateDirectory(m_Www).FullName, m_Port);
        m_Game = Path.Combine(TempDir, "game");
        CopyDir(Path.Combine(Root, "Resources"), Path.Combine(m_Game, "Resources"));
        Application.dataPath = m_Game;
        Patch("ServerList.1.0.4.json", "{\"servers\":[]}");
        Patch("updategonggao.1.0.4.json", "{\"title\":\"公告\",\"text\":\"欢迎\"}");
    }

    public override void Dispose()
    {
        base.Dispose();
        m_Server.Dispose();
    }

    private static void CopyDir(string from, string to)
    {
        // Recursive copy; File.Copy throws if a target file already exists.
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
    }

    private string Url { get { return "http://127.0.0.1:" + m_Port; } }

    private void LocalVersion(string lines)
    {
        // Local Version.txt holds a key, a tab and a value per line; URL becomes the server's
        // address.
        File.WriteAllText(Path.Combine(m_Game, "Resources", "Version.txt"), lines.Replace("URL", Url));
    }

    private string Patch(string name, object content, string dir = null)
    {
        // Files land under www/patch/mhgj2/<platform dir>/name; without dir the platform directory
        // is read at call time, so a test that switched platform gets that platform's folder.
        string path = Path.Combine(m_Www, "patch", "mhgj2", dir ?? MyAssetBundle.GetPlatformDir(), name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // Strings get URL replaced; any other content must be a byte array.
        if (content is string) File.WriteAllText(path, ((string)content).Replace("URL", Url));
        else File.WriteAllBytes(path, (byte[])content);
        return path;
    }

    // An AssetBundle file as the stand-in reads it (a zip of asset files), gzip'ed as the patch server keeps it.
    private static byte[] GzipPack(params string[] nameAndContent)
    {
        MemoryStream ms = new MemoryStream();
        // Arguments run name, content, name, content; the archive leaves the stream open so its
        // bytes can be read once the zip is finished.
        using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            for (int i = 0; i < nameAndContent.Length; i += 2)
                using (StreamWriter w = new StreamWriter(zip.CreateEntry(nameAndContent[i]).Open())) w.Write(nameAndContent[i + 1]);
        return GZip.Zip(ms.ToArray());
    }

    private static string ScriptObject(string text)
    {
        // Quotes in Pack's result are escaped so it fits inside the m_Data string.
        return "{\"type\":\"LuaScriptObject\",\"m_Data\":\"" + Pack(text).Replace("\"", "\\\"") + "\"}";
    }

    private void Boot()
    {
        GameObject boot = new GameObject("boot");
        boot.AddComponent<LuaProxy>();
        boot.AddComponent<MyAssetBundle>();
        Application.targetFrameRate = 200;
    }

    private void ConfirmSurePanel()
    {
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("SurePanel") != null, 4000), "no sure panel");
        // Waits up to 4000 frames for the panel, then clicks it through UICamera to accept.
        UICamera.Notify(GameObject.Find("SurePanel"), "OnClick", null);
    }

    private bool Started(int frames = 4000)
    {
        return EngineLoop.RunUntil(() => Logged("init.StartGame"), frames);
    }

    [Fact]
    public void TheStartBootsToStartGameWithTheServerListAndAnnouncement()
    {
        LocalVersion("LocalScript\t1\nServerUrl\tURL\n");
        Boot();
        Assert.True(Started());
        // Both values come from the constructor's files and show up in the log.
        Assert.True(Logged("jsondata.Set ServerList {\"servers\":[]}"));
        Assert.True(Logged("jsondata.Set updategonggao {\"title\":\"公告\",\"text\":\"欢迎\"}"));
        // Nothing is downloaded, so no loading UI or downloader stays behind.
        Assert.Null(GameObject.Find("UILoading"));
        Assert.Null(GameObject.Find("downloader"));
    }

    [Fact]
    public void OnADevicePacksComeGzippedFromThePatchServerAndAreUsedAgainOnTheNextStart()
    {
        // On Android outside the editor the server's Version lists json_pack 3 and UI_Bag_pack 2,
        // newer than the local 1, so both are fetched after the sure panel is confirmed.
        Application.isEditor = false;
        Application.platform = RuntimePlatform.Android;
        LocalVersion("LocalScript\t1\nServerUrl\tURL\nUI_Bag_pack\t1\n");
        Patch("ServerList.1.0.4.json", "[]", "android");
        Patch("updategonggao.1.0.4.json", "{}", "android");
        Patch("Version.1.0.4.txt", "LocalScript\t1\nServerUrl\tURL\njson_pack\t3\nUI_Bag_pack\t2\n");
        string json = Patch("json_pack_3", GzipPack("Pack_Json_items.asset", ScriptObject("{\"sword\":1}")));
        string res = Patch("UI_Bag_pack_2", GzipPack("Bag.prefab", "{\"children\":[{\"name\":\"slot\"}]}"));
        Boot();
        ConfirmSurePanel();
        Assert.True(Started());
        Assert.True(Logged("jsondata.Set items {\"sword\":1}"));
        // The downloaded pack is kept in persistentDataPath under its name and number.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "json_pack_3")));
        Assert.True(ResourceManager.m_Name2Object.ContainsKey("UI/Bag"));
        GameObject bag = (GameObject)ResourceManager.GetResource("UI/Bag");
        Assert.Equal("slot", bag.transform.GetChild(0).name);

        // With the server copies deleted and the loop, resource cache and log reset, a second boot
        // must use the saved packs.
        File.Delete(json);
        File.Delete(res);
        EngineLoop.Reset();
        ResourceManager.m_Name2Object.Clear();
        Log.Clear();
        Boot();
        Assert.True(Started());
        Assert.True(Logged("jsondata.Set items {\"sword\":1}"));
        Assert.Equal("Bag", ResourceManager.GetResource("UI/Bag").name);
    }

    [Fact]
    public void APackIsTakenFromTheLocalCopyFirstWithoutAsking()
    {
        LocalVersion("LocalScript\t1\nServerUrl\tURL\njson_pack\t5\n");
        // A gzip'ed pack under streamingAssets/patch/Windows is used without a download, so no
        // sure panel is shown.
        string local = Path.Combine(Application.streamingAssetsPath, "patch", "Windows", "json_pack_5");
        Directory.CreateDirectory(Path.GetDirectoryName(local));
        File.WriteAllBytes(local, GzipPack("Pack_Json_shop.asset", ScriptObject("[1]")));
        Boot();
        Assert.True(Started());
        Assert.True(Logged("jsondata.Set shop [1]"));
        Assert.False(Logged("sure panel shown"));
    }

    [Fact]
    public void ANewVersionAsksThenOpensTheUrlAndQuits()
    {
        // The local Version names 1.0.10, above the 1.0.4 the patch files carry; accepting opens
        // its URL and quits before StartGame.
        LocalVersion("LocalScript\t1\nServerUrl\tURL\nNewVersion\t1.0.10;market://details?id=mhgj2\n");
        Boot();
        ConfirmSurePanel();
        Assert.True(EngineLoop.RunUntil(() => Application.quitRequested, 2000));
        Assert.Equal(new[] { "market://details?id=mhgj2" }, Application.openedUrls);
        Assert.False(Logged("init.StartGame"));
    }

    [Fact]
    public void AnEmptyServerListIsAskedForAgain()
    {
        LocalVersion("LocalScript\t1\nServerUrl\tURL\n");
        // An empty list makes the start ask again; once at least three requests are logged the
        // file gets content and the start finishes.
        Patch("ServerList.1.0.4.json", "");
        Boot();
        Assert.True(EngineLoop.RunUntil(() => LoggedCount("开始下载服务器列表") >= 3, 4000));
        Patch("ServerList.1.0.4.json", "[\"s1\"]");
        Assert.True(Started());
        Assert.True(Logged("jsondata.Set ServerList [\"s1\"]"));
    }

    [Fact]
    public void VersionLinesAreParsedAndCompared()
    {
        GameObject go = new GameObject("m");
        // Inactive, so the component does not run on its own; the test calls its methods directly.
        go.SetActive(false);
        MyAssetBundle mb = go.AddComponent<MyAssetBundle>();
        // A trailing \r is dropped, a line without a tab is skipped, and fields after the second
        // are ignored.
        Dictionary<string, string> info = mb.PraseVersionInfo("a_pack\t3\r\nno tab here\nScript\tscript_pack\textra\n");
        Assert.Equal(new Dictionary<string, string> { { "a_pack", "3" }, { "Script", "script_pack" } }, info);
        Assert.Equal(1, mb.CompareVersion("1.0.10", "1.0.9"));
        Assert.Equal(0, mb.CompareVersion("1.0.4", "1.0.4"));
        Assert.Equal(-1, mb.CompareVersion("1.0.4", "1.1.0"));
        Assert.Equal(1, mb.CompareVersion("1.0.4.1", "1.0.4"));
        Assert.Equal(-1, mb.CompareVersion("1.0", "1.0.4"));
    }

    [Fact]
    public void GetResourceTakesResourcesUnlessANewerPackIsListedThenTheSavedBundleWithItsDependencies()
    {
        GameObject go = new GameObject("m");
        go.SetActive(false);
        MyAssetBundle mb = MyAssetBundle.m_Instance = go.AddComponent<MyAssetBundle>();
        // Font and atlas packs match locally and on the server, while UI_Bag_pack is 2 against a
        // local 1.
        mb.m_VersionInfo = new Dictionary<string, string> { { "Fonts_DroidSansFallback_pack", "1" }, { "UI_Atlas_pack", "1" }, { "UI_Bag_pack", "2" } };
        mb.m_LocalVersion = new Dictionary<string, string>(mb.m_VersionInfo);
        mb.m_LocalVersion["UI_Bag_pack"] = "1";
        Directory.CreateDirectory(Path.Combine(m_Game, "a", "Resources", "UI"));
        File.WriteAllText(Path.Combine(m_Game, "a", "Resources", "UI", "Bag.prefab"), "{}");
        File.WriteAllText(Path.Combine(m_Game, "a", "Resources", "UI", "Atlas.prefab"), "{\"components\":[{\"type\":\"UIAtlas\"}]}");
        // A newer Bag pack is listed but none is saved, so the Resources copy is not used and the
        // result is null.
        Assert.Null(ResourceManager.GetResource("UI/Bag"));

        Directory.CreateDirectory(Application.persistentDataPath);
        // Saved bundles in persistentDataPath are stored un-gzipped, so the zip is unpacked before
        // writing.
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "UI_Bag_pack_2"), GZip.UnZip(GzipPack(
            "Bag.prefab", "{\"children\":[{\"name\":\"title\",\"components\":[{\"type\":\"UILabel\"}]}]}",
            "Dependencies.prefab", "{\"components\":[{\"type\":\"Dependencies\",\"m_AtlasesName\":[\"UI/Atlas\"],\"m_Atlases\":[{\"ref\":\"a\"}],\"m_Labels\":[{\"ref\":\"l\"}]}],"
                + "\"children\":[{\"name\":\"a\",\"components\":[{\"type\":\"UIAtlas\"}]},{\"name\":\"l\",\"components\":[{\"type\":\"UILabel\"}]}]}")));
        // The atlas pack is not newer, so UI/Atlas comes from Resources; its material is set so
        // the bag's dependency can be compared with it.
        GameObject atlas = (GameObject)ResourceManager.GetResource("UI/Atlas");
        atlas.GetComponent<UIAtlas>().spriteMaterial = new Material();
        GameObject bag = (GameObject)ResourceManager.GetResource("UI/Bag");
        Assert.Equal("title", bag.transform.GetChild(0).name);
        Dependencies deps = ResourceManager.m_Name2Dependencies["UI/Bag"];
        // Dependencies names UI/Atlas; its atlas must share the loaded atlas's material, and its
        // label must have a font.
        Assert.Same(atlas.GetComponent<UIAtlas>().spriteMaterial, deps.m_Atlases[0].spriteMaterial);
        Assert.NotNull(deps.m_Labels[0].trueTypeFont);
    }

    [Fact]
    public void PrefabsAreClonedUnderTheirParent()
    {
        GameObject go = new GameObject("m");
        go.SetActive(false);
        MyAssetBundle mb = MyAssetBundle.m_Instance = go.AddComponent<MyAssetBundle>();
        mb.m_VersionInfo = new Dictionary<string, string>();
        mb.m_LocalVersion = new Dictionary<string, string>();
        GameObject parent = new GameObject("ClickCamera");
        // The clone must sit under this parent and take its layer 5.
        parent.layer = 5;
        parent.transform.localScale = new Vector3(2, 2, 2);
        GameObject click = ResourceManager.CreatePrefabClone("Loading/Prefabs/Effect/Scenes/UI_pinmudianji_01", "click", parent);
        Assert.Same(parent.transform, click.transform.parent);
        Assert.Equal(5, click.layer);
        Assert.NotNull(click.GetComponent<ParticleSystem>());
        // A null parent still gives a clone with the requested name.
        GameObject copy = ResourceManager.CreateClone(click, "copy", null);
        Assert.Equal("copy", copy.name);
        // A zip then unzip round trip returns the same bytes.
        Assert.Equal(new byte[] { 1, 2, 3 }, GZip.UnZip(GZip.Zip(new byte[] { 1, 2, 3 })));
    }
}
