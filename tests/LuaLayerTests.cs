/*
 * Tests the LuaProxy layer. It covers Require running pack entries once, namespace tables,
 * CallFunction results and failures, and Lua scripts bound to GameObjects through shared helper
 * components. It also covers UI and gesture events forwarded to Lua functions, downloaded script
 * objects, JSON access from Lua, delayed state reset and frame call-outs. Each test builds a proxy
 * with BootLua and reads Lua globals back through DoString, where Lua integers arrive as long
 * values such as 1L.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LuaLayerTests : EngineTest
{
    [Fact]
    public void RequireDecodesAPackEntryAndRunsItOnce()
    {
        LuaProxy proxy = BootLua();
        // The entry starts with a byte order mark, which Require must accept. count stays 1 after
        // two Requires, so the second one does not run the chunk again.
        proxy.m_ScriptContainer["counter"] = Pack("\ufeffcount = (count or 0) + 1");
        proxy.Require("counter");
        proxy.Require("counter");
        Assert.Equal(1L, proxy.DoString("return count")[0]);
    }

    [Fact]
    public void RequireRunsEachShippedModule()
    {
        LuaProxy proxy = BootLua();
        foreach (string name in new[] { "init", "jsondata", "net", "gameplatform" }) proxy.Require(name);
        // jsondata stores and returns a value under a key, and init.StartGame logs its own name.
        proxy.CallFunction("jsondata.Set", "ServerList", "[]");
        Assert.Equal("[]", proxy.CallFunction("jsondata.Get", "ServerList")[0]);
        proxy.CallFunction("init.StartGame");
        Assert.True(Logged("init.StartGame"));
    }

    [Fact]
    public void RequireOfANameInNoPackFails()
    {
        LuaProxy proxy = BootLua();
        Assert.Throws<KeyNotFoundException>(() => proxy.Require("nosuch"));
    }

    [Fact]
    public void BuildNamespaceMakesTheTablesOfEveryDottedName()
    {
        LuaProxy proxy = BootLua();
        // With LocalScript listed, BuildNamespace creates the gameplatform table. Once the version
        // info is cleared, the dotted name "ui.bag.item" in the container gives nested tables ui,
        // ui.bag and ui.bag.item.
        proxy.BuildNamespace();
        Assert.Equal("table", proxy.DoString("return type(gameplatform)")[0]);
        MyAssetBundle.m_Instance.m_VersionInfo.Clear();
        proxy.m_ScriptContainer["ui.bag.item"] = Pack("");
        proxy.BuildNamespace();
        Assert.Equal("table", proxy.DoString("return type(ui.bag.item)")[0]);
    }

    [Fact]
    public void CallFunctionGivesResultsOrNullForAMissingOrFailingFunction()
    {
        LuaProxy proxy = BootLua();
        proxy.DoString("m = {} function m.add(a, b) return a + b, 'ok' end function m.bad() error('boom') end");
        // Multiple Lua returns come back as an object array. A missing member, a missing path and
        // a raised error all give null; the error is also logged, starting with "func m.bad" and
        // containing its message.
        Assert.Equal(new object[] { 5L, "ok" }, proxy.CallFunction("m.add", 2, 3));
        Assert.Null(proxy.CallFunction("m.none"));
        Assert.Null(proxy.CallFunction("none.at.all"));
        Assert.Null(proxy.CallFunction("m.bad"));
        Assert.Contains(Log, l => l.StartsWith("func m.bad") && l.Contains("boom"));
    }

    [Fact]
    public void InitRunsStartGame()
    {
        LuaProxy proxy = BootLua();
        proxy.Init();
        Assert.True(proxy.IsLoadAll());
        Assert.True(Logged("init.StartGame"));
    }

    /// <summary>
    /// Each lifecycle function appends to the global trace. Start records its argument's type name,
    /// which shows which helper component called it.
    /// </summary>
    const string PanelScript = @"ui = ui or {} ui.panel = {}
        function ui.panel.Awake(ls) trace = (trace or '') .. 'Awake:' .. ls.gameObject.name .. ',' end
        function ui.panel.Start(h) trace = trace .. 'Start:' .. h:GetType().Name .. ',' end
        function ui.panel.Update(h) trace = trace .. 'Update,' end";

    [Fact]
    public void ABoundScriptGetsAwakeOnceAndTheEngineMessagesThroughOneHelperEach()
    {
        LuaProxy proxy = BootLua();
        proxy.m_ScriptContainer["ui.panel"] = Pack(PanelScript);
        proxy.m_ScriptContainer["ui.other"] = Pack("ui = ui or {} ui.other = {} function ui.other.Update(h) other = (other or 0) + 1 end");
        GameObject go = new GameObject("panel");
        // Two scripts bound to one object share one LuaUpdate, and since neither defines
        // FixedUpdate, no LuaFixedUpdate is added. After two frames, Awake ran once with the
        // LuaScript, Start once through LuaStart, and Update twice.
        proxy.BindScript(go, "ui.panel");
        proxy.BindScript(go, "ui.other");
        EngineLoop.RunFrames(2);
        Assert.Equal("Awake:panel,Start:LuaStart,Update,Update,", proxy.DoString("return trace")[0]);
        Assert.Equal(2L, proxy.DoString("return other")[0]);
        Assert.Single(go.GetComponents<LuaUpdate>());
        Assert.Null(go.GetComponent<LuaFixedUpdate>());

        // After RemoveScript, other stays at 2. Destroying the LuaScript empties the shared
        // helper's list.
        proxy.RemoveScript(go, "ui.other");
        EngineLoop.Frame();
        Assert.Equal(2L, proxy.DoString("return other")[0]);
        Object.DestroyImmediate(go.GetComponent<LuaScript>());
        Assert.Empty(go.GetComponent<LuaUpdate>().m_LuaScriptList);

        // Destroying an object sends OnDisable before OnDestroy unbinds the script.
        proxy.m_ScriptContainer["ui.gone"] = Pack("ui.gone = {} function ui.gone.OnDisable(h) offs = (offs or 0) + 1 end");
        GameObject gone = new GameObject("gone");
        proxy.BindScript(gone, "ui.gone");
        EngineLoop.Frame();
        Object.Destroy(gone);
        EngineLoop.Frame();
        Assert.Equal(1L, proxy.DoString("return offs")[0]);
    }

    [Fact]
    public void AScriptThatFailedToLoadIsPassedOverAndASecondComponentSharesTheHelpers()
    {
        LuaProxy proxy = BootLua();
        // This chunk fails to compile; binding it first must not stop ui.panel.
        proxy.m_ScriptContainer["ui.broken"] = Pack("ui = ui or {} function ui.broken(");
        proxy.m_ScriptContainer["ui.panel"] = Pack(PanelScript);
        proxy.m_ScriptContainer["ui.other"] = Pack("ui = ui or {} ui.other = {} function ui.other.Update(h) other = (other or 0) + 1 end");
        GameObject go = new GameObject("panel");
        proxy.BindScript(go, "ui.broken");
        proxy.BindScript(go, "ui.panel");
        // A second LuaScript on the same object joins the existing helpers. One frame gives a
        // single Update for ui.panel and other == 1, so nothing is called twice.
        LuaScript second = go.AddComponent<LuaScript>();
        second.AddScript("ui.other");
        second.InitScript();
        EngineLoop.Frame();
        Assert.Equal("Awake:panel,Start:LuaStart,Update,", proxy.DoString("return trace")[0]);
        Assert.Equal(1L, proxy.DoString("return other")[0]);
    }

    [Fact]
    public void AScriptWithResetAndStartGetsStartOnce()
    {
        LuaProxy proxy = BootLua();
        // A script that defines both Reset and Start still gets Start once over two frames.
        proxy.m_ScriptContainer["r"] = Pack("r = {} function r.Start(h) starts = (starts or 0) + 1 end function r.Reset(h) end");
        proxy.BindScript(new GameObject("r"), "r");
        EngineLoop.RunFrames(2);
        Assert.Equal(1L, proxy.DoString("return starts")[0]);
    }

    [Fact]
    public void UiAndGestureEventsReachTheirLuaFunctions()
    {
        LuaProxy proxy = BootLua();
        proxy.DoString(@"ev = {}
            function ev.click(go) got = (got or '') .. 'click:' .. go.name .. ',' end
            function ev.drag(go, d) got = got .. 'drag:' .. d.x .. ',' end
            function ev.press(go, down) got = got .. 'press:' .. tostring(down) .. ',' end
            function ev.tap(g) got = got .. 'tap:' .. g.fingerIndex .. ',' end
            function ev.item(go, w, r) got = got .. 'item:' .. go.name .. w .. r .. ',' end
            function ev.plain() got = got .. 'plain,' end
            function ev.with(t) got = got .. 'with:' .. t.n .. ',' end");
        GameObject button = new GameObject("button");
        // Listeners can be given by function name or, with SetEventListener2, by LuaFunction. The
        // drag delta (3, 4) reaches Lua, where d.x is written as "3.0".
        proxy.SetEventListener(button, "onClick", "ev.click");
        proxy.SetEventListener(button, "onDrag", "ev.drag");
        proxy.SetEventListener2(button, "onPress", proxy.m_L.GetFunction("ev.press"));
        UICamera.Notify(button, "OnClick", null);
        UICamera.Notify(button, "OnDrag", new Vector2(3, 4));
        UICamera.Notify(button, "OnPress", true);

        proxy.SetEasyTouchHandle2("On_SimpleTap", proxy.m_L.GetFunction("ev.tap"));
        EasyTouch.On_SimpleTap(new Gesture { fingerIndex = 1 });
        // ClearEasyTouchHandler removes the Lua handler, leaving On_SimpleTap null.
        proxy.ClearEasyTouchHandler();
        Assert.Null(EasyTouch.On_SimpleTap);

        GameObject list = new GameObject("list");
        new GameObject("row").transform.parent = list.transform;
        UIWrapContent wrap = list.AddComponent<UIWrapContent>();
        // The item function gets the row object and two numbers, so "row" with 0 and 0 gives
        // "row00".
        proxy.SetWrapContentInitializeItem(wrap, proxy.m_L.GetFunction("ev.item"));
        wrap.WrapContent();

        List<EventDelegate> onChange = new List<EventDelegate>();
        proxy.AddEventDelegate(onChange, "ev.click");
        // SetEventDelegate replaces the list, so the ev.click added before it never runs: "click:"
        // appears only once, from the button. The third delegate passes the table {n = 7}.
        proxy.SetEventDelegate(onChange, "ev.plain");
        proxy.AddEventDelegate(onChange, "ev.with", (NLua.LuaTable)proxy.DoString("return {n = 7}")[0]);
        EventDelegate.Execute(onChange);

        Assert.Equal("click:button,drag:3.0,press:true,tap:1,item:row00,plain,with:7,", proxy.DoString("return got")[0]);
    }

    [Fact]
    public void DownloadedScriptObjectsAreKeptByName()
    {
        LuaProxy proxy = BootLua();
        LuaScriptObject script = new LuaScriptObject { name = "Pack_Script_ui.bag", m_Data = "data" };
        LuaScriptObject other = new LuaScriptObject { name = "Pack_Json_items", m_Data = "json" };
        // Only objects named "Pack_Script_" are kept, with the prefix cut off, so
        // "Pack_Script_ui.bag" is stored as "ui.bag". The JSON pack and the plain TextAsset are
        // skipped, leaving one entry.
        proxy.OnDownloadScript("script_pack", new Object[] { script, other, new TextAsset() });
        Assert.Equal(new Dictionary<string, string> { { "ui.bag", "data" } }, proxy.m_ScriptContainer);
    }

    [Fact]
    public void JsonTextBecomesObjectsThatLuaReads()
    {
        LuaProxy proxy = BootLua();
        proxy.DoString("function read(p, text) local o = p:JSONDeserializeObject(text) return o.name, o['list'][1] end");
        // o['list'][1] gives 6, the second JSON element, so the list is indexed from 0 here, not
        // as a 1-based Lua table.
        Assert.Equal(new object[] { "x", 6L }, proxy.CallFunction("read", proxy, "{\"name\":\"x\",\"list\":[5,6]}"));
    }

    [Fact]
    public void LuaResetRebuildsTheState30FramesLater()
    {
        LuaProxy proxy = BootLua();
        Application.isPlaying = false;
        MyAssetBundle.m_Instance.gameObject.SetActive(true);
        proxy.Require("init");
        proxy.DoString("kept = 1 function later() end");
        LuaFrameCallOut callOut = LuaFrameCallOut.GetInstance();
        callOut.m_Functions.Add(proxy.m_L.GetFunction("later"));
        callOut.m_Frames.Add(1000);
        EasyTouch.On_Drag += g => { };
        Connection.GetInstance().m_Host = "127.0.0.1";
        LuaInterface.LuaState oldState = proxy.m_L;

        // For 29 frames the old state stays and IsReseting is true. On the thirtieth frame the
        // state is new: globals are gone, loaded scripts and call-outs are empty, EasyTouch
        // handlers are cleared, the connection host is empty and "start screen" is logged.
        proxy.LuaReset();
        EngineLoop.RunFrames(29);
        Assert.Same(oldState, proxy.m_L);
        Assert.True(proxy.IsReseting());
        EngineLoop.Frame();

        Assert.NotSame(oldState, proxy.m_L);
        Assert.Null(proxy.DoString("return kept")[0]);
        Assert.Empty(proxy.m_ScriptsLoaded);
        Assert.Empty(callOut.m_Functions);
        Assert.Null(EasyTouch.On_Drag);
        Assert.Equal(string.Empty, Connection.GetInstance().m_Host);
        Assert.True(Logged("start screen"));
    }

    [Fact]
    public void AFrameCallOutRunsOnItsFrame()
    {
        LuaProxy proxy = BootLua();
        proxy.DoString("function later() ran = true end");
        LuaFrameCallOut callOut = LuaFrameCallOut.GetInstance();
        callOut.m_Functions.Add(proxy.m_L.GetFunction("later"));
        // Due three frames from now: after two frames it has not run, and the third runs it and
        // removes its frame entry.
        callOut.m_Frames.Add(Time.frameCount + 3);
        EngineLoop.RunFrames(2);
        Assert.Null(proxy.DoString("return ran")[0]);
        EngineLoop.Frame();
        Assert.Equal(true, proxy.DoString("return ran")[0]);
        Assert.Empty(callOut.m_Frames);
    }
}
