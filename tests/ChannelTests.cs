/*
 * Tests the Android channel bridge. Each test builds a PlatformInterface for a game and a channel,
 * then drives it through direct calls, engine frames and SendMessage callbacks on the
 * "GamePlatform" object. It checks the Java calls that AndroidJavaObject records, plus the logged
 * lines. The constructor turns the base class's editor setup into an Android player. Channel
 * clears the shared instance so that each call yields a new bridge. Several tests pin timing:
 * events relayed to Lua show up only on the thirtieth frame after they arrive, and some wait while
 * paused or until scripts load. One order and its per-channel argument table serve both the pay
 * theory and the culture test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

// The channel bridge as a player on Android, with the Java side's stand-in recording the calls.
public class ChannelTests : EngineTest
{
    /// <summary>
    /// Runs after EngineTest's constructor, which set a Windows editor. The last test shows what
    /// the editor flag changes: with isEditor true, BaiduVoice records no Java calls.
    /// </summary>
    public ChannelTests()
    {
        Application.isEditor = false;
        Application.platform = RuntimePlatform.Android;
    }

    /// <summary>
    /// Without clearing the private m_Interface field, a second Channel call in the same test would
    /// not start from a fresh shared instance. AccountCallsReachTheSdk and the loops below build
    /// several channels in one test. The fourth argument comes back as "ywcode" in the login
    /// payload.
    /// </summary>
    private static PlatformInterface Channel(string game, string platform)
    {
        SetStatic(typeof(PlatformInterface), "m_Interface", null);
        return PlatformInterface.InitSharedInstance(game, platform, "Android", "10001", "com.example.mhgj");
    }

    /// <summary>
    /// Uses the newest recorded call with that method name. LINQ's Last throws if none was
    /// recorded, so a missing call fails here rather than on a later assertion.
    /// </summary>
    private static AndroidJavaCall Last(string method)
    {
        return AndroidJavaObject.calls.Last(c => c.Method == method);
    }

    /// <summary>
    /// Counts calls recorded since EngineTest's constructor cleared them, summed over every channel
    /// built in the test.
    /// </summary>
    private static int Count(string method)
    {
        return AndroidJavaObject.calls.Count(c => c.Method == method);
    }

    [Fact]
    public void StartingByConfigBuildsTheChainAndInitsTheSdkOnceWithTheChannelKeys()
    {
        // The config file chooses the channel; the components checked below show it resolves to
        // Mhgj on AnZhi.
        PlatformInterface p = PlatformInterface.InitSharedInstanceByConfigFile();
        Assert.IsType<AnZhiAndroidPlatform>(p);
        GameObject go = GameObject.Find("GamePlatform");
        Assert.NotNull(go.GetComponent<AnZhiAndroidPlatformMessage>());
        Assert.NotNull(go.GetComponent<MhgjAnZhiAndroidGamePlatform>());
        // The second PlatformInitSDK must not call the SDK again, so exactly one initSDK is
        // recorded, with the channel's two keys on the anzhi GamePlatform class.
        p.PlatformInitSDK();
        p.PlatformInitSDK();
        Assert.Equal(1, Count("initSDK"));
        Assert.Equal(new object[] { "YOUR_APP_KEY", "YOUR_APP_PRIVATE_KEY" }, Last("initSDK").Args);
        Assert.Equal("com.griffin.android.gameplatform.anzhi.GamePlatform", Last("initSDK").ClassName);
    }

    [Theory]
    [InlineData("Mhgj", "Baidu")]
    [InlineData("Mhgj", "Gfan")]
    [InlineData("Mhgj", "Gionee")]
    [InlineData("Mhgj", "KD")]
    [InlineData("Mhgj", "Yaowan")]
    [InlineData("Mhgj2", "Downjoy")]
    [InlineData("Mhgj2", "Qihoo")]
    public void EveryWholeChainStartsWithItsRelay(string game, string platform)
    {
        // The relay component name is game + platform + "AndroidGamePlatform", so ("Mhgj",
        // "Baidu") looks for MhgjBaiduAndroidGamePlatform.
        PlatformInterface p = Channel(game, platform);
        p.PlatformInitSDK();
        // These channels count as inited right after PlatformInitSDK, unlike UC in the next test,
        // which waits for its callback.
        Assert.True(p.IsInited());
        Assert.NotNull(GameObject.Find("GamePlatform").GetComponent(game + platform + "AndroidGamePlatform"));
        Assert.NotNull(p.GetAppInfo());
    }

    [Fact]
    public void UcInitNeedsNumericIdsAndAnswersThroughItsCallback()
    {
        PlatformInterface p = Channel("Mhgj2", "UC");
        // With the ids Channel supplies, UC's InitSDK throws FormatException. Its inited state
        // comes instead from an SDK callback with callbackType InitSDK and code 0.
        Assert.Throws<FormatException>(() => p.InitSDK());
        GameObject.Find("GamePlatform").SendMessage("OnUCGameSdkCallback", "{\"callbackType\":\"InitSDK\",\"code\":0,\"data\":\"\"}");
        Assert.True(p.IsInited());
    }

    [Fact]
    public void AccountCallsReachTheSdk()
    {
        PlatformInterface p = Channel("Mhgj", "Yaowan");
        p.Login();
        p.Logout();
        p.SwitchAccount();
        p.QuickReg();
        p.BindAcc();
        p.ShowFloatMenu();
        // "sharedInstance" lookups are filtered out, so this checks exactly these six SDK calls in
        // this order, one per bridge method.
        Assert.Equal(new[] { "login", "logout", "switchAccount", "quickReg", "bindAcc", "showFloatMenu" },
            AndroidJavaObject.calls.Select(c => c.Method).Where(m => m != "sharedInstance"));
        // Before any answer is set, the recorded Java side returns false and null.
        Assert.False(p.IsLogined());
        Assert.Null(p.GetToken());
        // IsLogined flips from false to true once the answer changes, so login state and user id
        // are read from the SDK on each call, not kept from earlier.
        AndroidJavaObject.SetAnswer("isLogined", true);
        AndroidJavaObject.SetAnswer("getUserId", "u1");
        Assert.True(p.IsLogined());
        Assert.Equal("u1", p.GetUserId());

        PlatformInterface downjoy = Channel("Mhgj2", "Downjoy");
        // Downjoy sends GotoPlatformCenter to the SDK as gotoGameCenter.
        downjoy.GotoPlatformCenter();
        Assert.Equal(1, Count("gotoGameCenter"));
        PlatformInterface uc = Channel("Mhgj2", "UC");
        uc.Login();
        uc.Exit();
        // UC's login is called with false and an empty string, and its Exit becomes exitSDK.
        Assert.Equal(new object[] { false, "" }, Last("login").Args);
        Assert.Equal(1, Count("exitSDK"));
        // Ledi's Exit sends PlatformOnExit through SendMessage with nothing listening, so the
        // logged warning is the only trace to check.
        Channel("Mhgj", "Ledi").Exit();
        Assert.True(Logged("SendMessage PlatformOnExit has no receiver!"));
    }

    /// <summary>
    /// A single order used by every pay test; each field has a distinct value so it can be traced
    /// into the argument lists below.
    /// </summary>
    const string Order = "{\"order_no\":\"A-1\",\"p_order_no\":\"P-1\",\"good_name\":\"Gem\",\"money\":\"6.9\",\"charge_type\":3,"
        + "\"notify_url\":\"http://notify\",\"desc\":\"d\",\"player_id\":\"p1\",\"player_name\":\"Bob\",\"player_grade\":\"9\","
        + "\"server_id\":\"s1\",\"p_server_id\":\"12\",\"server_name\":\"S1\",\"submit_time\":\"t\",\"acc\":\"acc\","
        + "\"pay_type\":\"alipay\",\"wares_id\":\"w\",\"vip\":\"2\",\"guild\":\"g\",\"balance\":\"100\",\"good_num\":\"1\"}";

    /// <summary>
    /// Expected pay arguments per channel for Order. The money "6.9" reaches AnZhi, Downjoy and UC
    /// as the float 6.9f. Most others get the int 6, so the fraction is dropped, not rounded. WDJ
    /// gets 6L. charge_type 3 often arrives as the string "3". UC reads p_server_id "12" as the int
    /// 12. AnZhi's order number "A-1" becomes "A_1". M4399 sends p_order_no "P-1". Yaowan wraps the
    /// goods name in full-width parentheses.
    /// </summary>
    public static IEnumerable<object[]> PayMappings()
    {
        yield return new object[] { "AnZhi", new object[] { "A_1", 6.9f, "Gem" } };
        yield return new object[] { "Baidu", new object[] { "A-1", "3", "Gem", 6, "http://notify" } };
        yield return new object[] { "Downjoy", new object[] { "A-1", 6.9f, "Gem", "d", "S1", "Bob" } };
        yield return new object[] { "Gfan", new object[] { "A-1", "Gem", "d", 6 } };
        yield return new object[] { "Gionee", new object[] { "A-1", "t" } };
        yield return new object[] { "KD", new object[] { "p1", 6, "s1", "Gem", "d", "A-1" } };
        yield return new object[] { "Ledi", new object[] { "A-1", "s1", 6 } };
        yield return new object[] { "Lenovo", new object[] { "w", "A-1", 6, "http://notify", "3" } };
        yield return new object[] { "M4399", new object[] { "P-1", 6, "Gem" } };
        yield return new object[] { "MI", new object[] { "A-1", 6, "100", "2", "9", "g", "Bob", "p1", "S1", "3" } };
        yield return new object[] { "MZW", new object[] { "A-1", "Gem", "d", 6, "3" } };
        yield return new object[] { "OPPO", new object[] { "A-1", 6, "d", 1, "Gem", "http://notify", "alipay" } };
        yield return new object[] { "PPS", new object[] { 6, "p1", "s1", "A-1" } };
        yield return new object[] { "Qihoo", new object[] { "acc", "p1", "Bob", 10, "A-1", "3", "Gem", 6, "http://notify", "" } };
        yield return new object[] { "UC", new object[] { false, 6.9f, 12, "p1", "Bob", "9", "A-1", "http://notify" } };
        yield return new object[] { "WDJ", new object[] { "Gem", 6L, "A-1" } };
        yield return new object[] { "Yaowan", new object[] { 10, "（Gem）", "A-1", 6, "d", "s1", "p1", "alipay", "" } };
    }

    [Theory]
    [MemberData(nameof(PayMappings))]
    public void PayCallsTheSdkWithTheChannelsArguments(string platform, object[] expected)
    {
        // Each row builds a new Mhgj channel and compares only the latest pay call.
        Channel("Mhgj", platform).Pay(Order);
        Assert.Equal(expected, Last("pay").Args);
    }

    [Fact]
    public void YybPaySendsTheGoodsPictureOrABlankOne()
    {
        BootLua();
        PlatformInterface p = Channel("Mhgj", "YYB");
        p.Pay(Order);
        object[] args = Last("pay").Args;
        // The first two YYB arguments are the server id "s1" and "70"; the third is PNG bytes.
        Assert.Equal(new object[] { "s1", "70" }, args.Take(2));
        byte[] png = (byte[])args[2];
        // Bytes 16 to 23 of a PNG hold the IHDR width and height, so this pins the size of the
        // blank picture sent when no goods picture is found.
        Assert.Equal(new byte[] { 0, 0, 0, 48, 0, 0, 0, 48 }, png.Skip(16).Take(8));

        // Once dataPath points at the temp game folder, Resources/Textures/goodpic/default.png
        // exists, and pay sends exactly those bytes.
        string pics = Path.Combine(TempDir, "game", "Resources", "Textures", "goodpic");
        Directory.CreateDirectory(pics);
        byte[] picture = new Texture2D(2, 2).EncodeToPNG();
        File.WriteAllBytes(Path.Combine(pics, "default.png"), picture);
        Application.dataPath = Path.Combine(TempDir, "game");
        p.Pay(Order);
        Assert.Equal(picture, Last("pay").Args[2]);
        // GetGoodsPic takes a relative path with no extension, and returns null for a name that
        // has no file.
        Assert.NotNull(new PlatformGoodsPic().GetGoodsPic("../Textures/goodpic/default"));
        Assert.Null(new PlatformGoodsPic().GetGoodsPic("9"));
    }

    [Fact]
    public void AnOrderReadsTheSameOnACommaDecimalDeviceAndWithAStringChargeType()
    {
        // de-DE uses a comma as the decimal separator, so culture-dependent parsing of "6.9" would
        // break the mappings. Every mapping must still match, with charge_type sent as the string
        // "3". The finally block restores the culture for later tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            foreach (object[] mapping in PayMappings())
            {
                Channel("Mhgj", (string)mapping[0]).Pay(Order.Replace("\"charge_type\":3", "\"charge_type\":\"3\""));
                Assert.Equal(mapping[1], Last("pay").Args);
            }
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void AnOrderWhoseMoneyIsNotANumberFails()
    {
        PlatformInterface p = Channel("Mhgj", "AnZhi");
        // Non-numeric money throws FormatException before any pay call is recorded.
        Assert.Throws<FormatException>(() => p.Pay(Order.Replace("6.9", "six")));
        Assert.Equal(0, Count("pay"));
    }

    [Fact]
    public void TheLoginPayloadCarriesWhatTheSdkAndDeviceGave()
    {
        // Answers are set before the channel is built so that the static GetLoginJSON, which reads
        // the current shared instance, sees them.
        AndroidJavaObject.SetAnswer("getUserId", "u1");
        AndroidJavaObject.SetAnswer("getUserName", "Bob");
        AndroidJavaObject.SetAnswer("getToken", "tok");
        SystemInfo.deviceModel = "Phone X";
        Channel("Mhgj", "AnZhi");
        JSONObject login = PlatformInterface.GetLoginJSON();
        // "os" and "platform" are lower case. "game_name" is "mhgj" for game "Mhgj". "memory" is
        // SystemInfo.systemMemorySize as text. "ywcode" is Channel's "10001".
        Assert.Equal("android", login["os"].Str);
        Assert.Equal("anzhi", login["platform"].Str);
        Assert.Equal("u1", login["user_id"].Str);
        Assert.Equal("Bob", login["user_name"].Str);
        Assert.Equal("tok", login["token"].Str);
        Assert.Equal("mhgj", login["game_name"].Str);
        Assert.Equal("Phone X", login["device_model"].Str);
        Assert.Equal(SystemInfo.systemMemorySize.ToString(), login["memory"].Str);
        Assert.Equal("1.0.4", login["ver"].Str);
        Assert.Equal("10001", login["ywcode"].Str);
        // sys_ver and MAC depend on the host, so only their presence is checked.
        Assert.NotNull(login["sys_ver"].Str);
        Assert.NotNull(login["MAC"].Str);
    }

    [Fact]
    public void SomeChannelsAddToTheLoginPayload()
    {
        AndroidJavaObject.SetAnswer("getPhone", "555");
        Channel("Mhgj2", "Downjoy");
        Assert.Equal("555", PlatformInterface.GetLoginJSON()["phone"].Str);

        // Gionee flattens a JSON token into token_-prefixed keys and drops "token":
        // {"sid":"abc","n":2} gives token_sid "abc" and token_n 2.
        AndroidJavaObject.SetAnswer("getToken", "{\"sid\":\"abc\",\"n\":2}");
        Channel("Mhgj", "Gionee");
        JSONObject gionee = PlatformInterface.GetLoginJSON();
        Assert.Null(gionee["token"]);
        Assert.Equal("abc", gionee["token_sid"].Str);
        Assert.Equal(2, gionee["token_n"].Number);

        AndroidJavaObject.SetAnswer("getPayToken", "pt");
        AndroidJavaObject.SetAnswer("getPF", "pf1");
        AndroidJavaObject.SetAnswer("getPFKey", "key1");
        YYBAndroidPlatform yyb = (YYBAndroidPlatform)Channel("Mhgj", "YYB");
        yyb.ePlatform = "wx";
        AndroidJavaObject.SetAnswer("getUserId", "7");
        JSONObject y = PlatformInterface.GetLoginJSON();
        Assert.Equal("{\"eplat\":\"wx\",\"pay_token\":\"pt\",\"pf\":\"pf1\",\"pfkey\":\"key1\",\"user_name\":\"wx_7\"}",
            "{\"eplat\":" + y["eplat"] + ",\"pay_token\":" + y["pay_token"] + ",\"pf\":" + y["pf"] + ",\"pfkey\":" + y["pfkey"] + ",\"user_name\":" + y["user_name"] + "}");
    }

    [Fact]
    public void RoleNoticesReachTheSdk()
    {
        PlatformInterface p = Channel("Mhgj", "Yaowan");
        p.NotifyAfterEnterGame("{\"server_id\":\"s1\",\"server_name\":\"S1\",\"player_id\":\"p1\",\"player_name\":\"Bob\",\"player_grade\":\"9\",\"custom\":\"c\"}");
        // Enter-game arguments follow server_id, server_name, player_id, player_name,
        // player_grade, custom.
        Assert.Equal(new object[] { "s1", "S1", "p1", "Bob", "9", "c" }, Last("notifyAfterEnterGame").Args);
        PlatformInterface gfan = Channel("Mhgj", "Gfan");
        gfan.NotifyAfterCreateRole("{}");
        gfan.NotifyAfterRoleInfoChange("{}");
        // Only one notifyAfterCreateRole is counted, so a role-info change is not sent under that
        // name.
        Assert.Equal(1, Count("notifyAfterCreateRole"));
    }

    [Fact]
    public void AnSdkLoginCallbackReachesLuaAfter30Frames()
    {
        LuaProxy proxy = BootLua();
        // Init loads the scripts; without it, relayed events keep waiting, as the next test shows.
        proxy.Init();
        PlatformInterface p = PlatformInterface.InitSharedInstanceByConfigFile();
        p.Login();
        Assert.Equal(1, Count("login"));
        // The login callback reaches Lua as gameplatform.OnLogin with its payload only on the
        // thirtieth frame: nothing after 29 frames, logged after one more. The platform-center
        // notice sent afterwards is also delivered by then.
        GameObject.Find("GamePlatform").SendMessage("OnLogin", "{\"uid\":\"u1\"}");
        p.GotoPlatformCenter();
        EngineLoop.RunFrames(29);
        Assert.False(Logged("gameplatform.OnLogin {\"uid\":\"u1\"}"));
        EngineLoop.Frame();
        Assert.True(Logged("gameplatform.OnLogin {\"uid\":\"u1\"}"));
        Assert.True(Logged("gameplatform.OnGotoMyPlatformCenter"));
    }

    [Fact]
    public void RelaysHoldEventsWhilePausedAndUntilTheScriptsAreLoadedWhereTheyWaitForThem()
    {
        LuaProxy proxy = BootLua();
        Channel("Mhgj2", "UC");
        GameObject go = GameObject.Find("GamePlatform");
        // While paused, 40 frames pass without delivery. The 30-frame wait counts from the focus
        // event: 29 frames later there is still nothing, and the next frame delivers. UC delivers
        // here without proxy.Init.
        EngineLoop.SendApplicationPause(true);
        go.SendMessage("OnLogout", "bye");
        EngineLoop.RunFrames(40);
        Assert.False(Logged("gameplatform.OnLogout bye"));
        EngineLoop.SendApplicationFocus(true);
        EngineLoop.RunFrames(29);
        Assert.False(Logged("gameplatform.OnLogout bye"));
        EngineLoop.Frame();
        Assert.True(Logged("gameplatform.OnLogout bye"));

        foreach (string platform in new[] { "AnZhi", "Baidu", "Gfan", "KD", "Yaowan" })
        {
            // The old GamePlatform must go so that GameObject.Find returns the new channel's
            // object.
            UnityEngine.Object.DestroyImmediate(go);
            proxy = BootLua();
            Channel("Mhgj", platform);
            go = GameObject.Find("GamePlatform");
            go.SendMessage("OnSwitchAccount", platform);
            // For these channels, 30 frames are not enough while scripts are unloaded. After
            // proxy.Init, one more frame delivers. The platform name labels a failing case.
            EngineLoop.RunFrames(30);
            Assert.False(Logged("gameplatform.OnSwitchAccount " + platform));
            proxy.Init();
            EngineLoop.Frame();
            Assert.True(Logged("gameplatform.OnSwitchAccount " + platform), platform);
        }
    }

    [Fact]
    public void UcCallbacksLoginMakeTheFloatButtonLogoutDestroysItExitQuits()
    {
        BootLua().Init();
        Channel("Mhgj2", "UC");
        GameObject go = GameObject.Find("GamePlatform");
        AndroidJavaObject.SetAnswer("getSid", "sid1");
        // A UC Login callback with code 0, and getSid answering, makes the float button once after
        // 30 frames, shows it with (0, 100, true) and logs an empty OnLogin. Logout destroys the
        // button without waiting a frame. ExitSDK with -701 does not quit; -702 does.
        go.SendMessage("OnUCGameSdkCallback", "{\"callbackType\":\"Login\",\"code\":0,\"data\":\"\"}");
        EngineLoop.RunFrames(30);
        Assert.Equal(1, Count("createFloatButton"));
        Assert.Equal(new object[] { 0, 100, true }, Last("showFloatButton").Args);
        Assert.True(Logged("gameplatform.OnLogin "));
        go.SendMessage("OnUCGameSdkCallback", "{\"callbackType\":\"Logout\",\"code\":0,\"data\":\"\"}");
        Assert.Equal(1, Count("destroyFloatButton"));
        go.SendMessage("OnUCGameSdkCallback", "{\"callbackType\":\"ExitSDK\",\"code\":-701,\"data\":\"\"}");
        Assert.False(Application.quitRequested);
        go.SendMessage("OnUCGameSdkCallback", "{\"callbackType\":\"ExitSDK\",\"code\":-702,\"data\":\"\"}");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheBackKeyExitsOnlyWhileLoggedIn()
    {
        Channel("Mhgj", "M4399");
        // For M4399, Escape does nothing before login. After login, a press leads to one doQuitSDK
        // within three frames, and the OnQuit message asks the application to quit.
        EngineLoop.Frame();
        Input.keysDown.Add(KeyCode.Escape);
        EngineLoop.Frame();
        Assert.Equal(0, Count("doQuitSDK"));
        AndroidJavaObject.SetAnswer("isLogined", true);
        Input.keysDown.Add(KeyCode.Escape);
        EngineLoop.RunFrames(3);
        Assert.Equal(1, Count("doQuitSDK"));
        GameObject.Find("GamePlatform").SendMessage("OnQuit", "");
        Assert.True(Application.quitRequested);

        Channel("Mhgj", "PPS");
        // For PPS, Escape pressed and then held over ten frames gives exactly one exitGame, so a
        // held key is not repeated.
        Input.keysDown.Add(KeyCode.Escape);
        Input.keysHeld.Add(KeyCode.Escape);
        EngineLoop.RunFrames(10);
        Assert.Equal(1, Count("exitGame"));
        Input.keysHeld.Clear();

        // Yaowan shows its float menu by itself within three frames of being built.
        Channel("Mhgj", "Yaowan");
        EngineLoop.RunFrames(3);
        Assert.Equal(1, Count("showFloatMenu"));
    }

    /// <summary>
    /// Records each voice callback with a prefix, so the test can tell which object got which
    /// message.
    /// </summary>
    public class VoiceReceiver : MonoBehaviour
    {
        public List<string> m_Got = new List<string>();
        void OnSpeechFinish(string s) { m_Got.Add("finish:" + s); }
        void OnStartRecognitionError(string s) { m_Got.Add("error:" + s); }
    }

    [Fact]
    public void BaiduVoiceReachesTheJavaPluginAndItsCallbacksTheGame()
    {
        BaiduVoice.InitSDK("key", "secret");
        BaiduVoice.StartRecognitionByBuffer(new byte[] { 1, 2 }, 2);
        BaiduVoice.SpeakFinish();
        BaiduVoice.CancelRecognize();
        // StartRecognitionByBuffer expands into four Java calls in this order, before the
        // speak-finish and cancel calls.
        Assert.Equal(new[] { "initSDK", "setUseDefaultAudioSource", "setSampleRate", "feedAudioBuffer", "startRecognition", "speakFinish", "cancelRecognize" },
            AndroidJavaObject.calls.Select(c => c.Method).Where(m => m != "sharedInstance"));
        Assert.Equal(8000, Last("setSampleRate").Args[0]);

        VoiceReceiver game = new GameObject("Game").AddComponent<VoiceReceiver>();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        VoiceReceiver camera = cam.AddComponent<VoiceReceiver>();
        // A finished speech is sent to the object named "Game", and a recognition error to the
        // main-camera object, never to both.
        BaiduVoice.GetInstance().OnSpeechFinish("hello");
        BaiduVoice.GetInstance().OnStartRecognitionError("3");
        Assert.Equal(new[] { "finish:hello" }, game.m_Got);
        Assert.Equal(new[] { "error:3" }, camera.m_Got);

        AndroidJavaObject.calls.Clear();
        // In the editor, StartRecognition records no Java call at all.
        Application.isEditor = true;
        BaiduVoice.StartRecognition();
        Assert.Empty(AndroidJavaObject.calls);
    }

    [Fact]
    public void QueuedNotificationsStillToComeBecomeAlarmsWhenTheAppPauses()
    {
        LocalNotify.ClearAll();
        // The past notification gets no alarm. On pause, "later" becomes an alarm whose delay is
        // one hour minus elapsed time (3590 to 3600 seconds), with its flag true, and "soon"
        // follows. Resuming cancels again, and after ClearAll a new pause starts no alarms.
        LocalNotify.AddNotification2("past", DateTime.Now.AddHours(-1));
        LocalNotify.AddNotification2("later", DateTime.Now.AddHours(1), true);
        LocalNotify.AddNotification3("soon", 60);
        Assert.Equal(1, Count("cancelAlarm"));
        EngineLoop.SendApplicationPause(true);
        List<AndroidJavaCall> alarms = AndroidJavaObject.calls.Where(c => c.Method == "startAlarm").ToList();
        Assert.Equal(new object[] { "later", true }, new[] { alarms[0].Args[0], alarms[0].Args[2] });
        Assert.InRange((int)alarms[0].Args[1], 3590, 3600);
        Assert.Equal("soon", alarms[1].Args[0]);
        Assert.Equal(2, alarms.Count);
        EngineLoop.SendApplicationPause(false);
        Assert.Equal(2, Count("cancelAlarm"));

        LocalNotify.ClearAll();
        EngineLoop.SendApplicationPause(true);
        Assert.Equal(2, Count("startAlarm"));
    }
}
