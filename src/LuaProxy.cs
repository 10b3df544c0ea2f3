/*
 * Hosts one Lua state for a Unity game and is the bridge through which C# loads, runs and calls
 * Lua scripts. Script text comes either from downloaded packs, which OnDownloadScript stores in
 * m_ScriptContainer, or from LocalScript when local scripts are enabled; Require turns that stored
 * text into a Lua chunk and runs it once per name. Init first creates an empty Lua table for every
 * dotted script name, then requires "init" and calls init.StartGame. LuaReset schedules a full
 * teardown thirty frames later, which LateUpdate carries out: it drops the connection, handlers
 * and cached functions, builds a fresh LuaState and restarts the asset bundle loader. The
 * remaining methods route NGUI and EasyTouch events into Lua, either by global function name or by
 * a held LuaFunction.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using LuaInterface;
using System.Collections.Generic;
using System.Collections.Specialized;

public partial class LocalScript {

    /// <summary>
    /// Runs Init before reading, so the table is filled on first use; the name is the dotted script
    /// name that Require and BuildNamespace also use.
    /// </summary>
    public static string GetCode(string sFullPath) {
        Init();
        return m_Scripts[sFullPath];
    }

    /// <summary>
    /// Copies the keys into a new list, so callers can change it without touching the script table.
    /// </summary>
    public static List<string> GetAllScriptName() {
        Init();
        return new List<string>(m_Scripts.Keys);
    }
}

public class LuaProxy : MonoBehaviour {
    /// <summary>
    /// The one Lua state that every call here runs in; RealLuaReset disposes it and replaces it
    /// with a new one.
    /// </summary>
    public LuaState m_L = null;
    /// <summary>
    /// Set by Init and cleared by RealLuaReset; it reports whether the startup sequence has run for
    /// the current state.
    /// </summary>
    public bool m_LoadAll = false;
    /// <summary>
    /// Frame number at which a pending reset runs; -1 means no reset is pending, which is what
    /// IsReseting checks.
    /// </summary>
    public int m_ResetFrame = -1;
    /// <summary>
    /// Keyed LuaFunction references; RemoveLuaFunctionCache and RemoveAllLuaFunction dispose them,
    /// and RealLuaReset clears them before the state they belong to is disposed.
    /// </summary>
    public Dictionary<string, LuaFunction> m_LuaFunctionCache = new Dictionary<string, LuaFunction>();
    /// <summary>
    /// Names Require has already run, so a second Require of the same name does nothing until a
    /// reset clears this map.
    /// </summary>
    public Dictionary<string, bool> m_ScriptsLoaded = new Dictionary<string, bool>();
    /// <summary>
    /// Still-encoded script text keyed by dotted script name, filled from downloaded packs or, on
    /// first Require, from local scripts.
    /// </summary>
    public Dictionary<string, string> m_ScriptContainer = new Dictionary<string, string>();

    /// <summary>
    /// Set in Awake, so if several components exist the last one to wake is the one GetInstance
    /// returns.
    /// </summary>
    public static LuaProxy m_Instance = null;

    public static LuaProxy GetInstance() {
        return m_Instance;
    }

    public void Awake() {
        // A state assigned before Awake is kept rather than replaced.
        if (m_L == null) {
            m_L = new LuaState();
        }
        m_Instance = this;
    }

    //Unity每帧都会调用
    public void LateUpdate() {
        // The -1 test keeps the idle state from ever firing; e.g. LuaReset at frame 100 sets 130,
        // and the first LateUpdate at frame 130 or later clears the flag before resetting so it
        // runs only once.
        if (Time.frameCount >= m_ResetFrame && m_ResetFrame != -1) {
            m_ResetFrame = -1;
            RealLuaReset();
        }
        // Forces a full Lua collection once every 9000 frames, at frames 9000, 18000 and so on.
        if (Time.frameCount % 9000 == 0) {
            LuaCollect();
        }
    }

    /// <summary>
    /// Returns the chunk's results, or null when there is no state or the chunk throws; errors are
    /// logged with the chunk name and never reach the caller.
    /// </summary>
    public object[] DoString(string sCode, string sChunkName = "chunk") {
        try {
            if (m_L == null) {
                return null;
            }
            return m_L.DoString(sCode, sChunkName, null);
        } catch (System.Exception e) {
            DebugView.LogError("chunk " + sChunkName + "\n" + e.ToString());
        }
        return null;
    }

    public object[] CallFunction(string sFuncName, params object[] args) {
        try {
            if (m_L == null) {
                return null;
            }
            // The function is looked up by its global name on every call, so redefining it in Lua
            // or resetting the state changes what runs; a missing name returns null without
            // logging.
            LuaFunction func = m_L.GetFunction(sFuncName);
            if (func == null) {
                return null;
            }
            object[] result = func.Call(args);
            // The reference is released right after the call, so nothing from this lookup is kept.
            func.Dispose();
            return result;
        } catch (System.Exception e) {
            DebugView.LogError("func " + sFuncName + "\n" + e.ToString());
        }
        return null;
    }

    /// <summary>
    /// Does nothing for an unknown name; otherwise the reference is disposed before its entry is
    /// dropped.
    /// </summary>
    public void RemoveLuaFunctionCache(string sFullName) {
        if (!m_LuaFunctionCache.ContainsKey(sFullName)) {
            return;
        }
        LuaFunction func = m_LuaFunctionCache[sFullName];
        func.Dispose();
        func = null;
        m_LuaFunctionCache.Remove(sFullName);
    }

    public void RemoveAllLuaFunction() {
        foreach (LuaFunction func in m_LuaFunctionCache.Values) {
            func.Dispose();
        }
        // A new map replaces the old one instead of clearing it, after every held reference has
        // been disposed.
        m_LuaFunctionCache = new Dictionary<string, LuaFunction>();
    }

    public void Require(string sScriptName) {
        // Only a name marked true counts as loaded, so each script runs at most once per Lua
        // state.
        if (m_ScriptsLoaded.ContainsKey(sScriptName) && m_ScriptsLoaded[sScriptName]) {
            return;
        }
        string sFile = null;
        // Pack text wins over local scripts; both kinds go through the same decoding below.
        if (m_ScriptContainer.ContainsKey(sScriptName)) {
            sFile = m_ScriptContainer[sScriptName];
            // Drops the first eight characters and reverses the rest before handing it to
            // LuaDES.DecryptDES, so stored text needs at least eight characters or Substring
            // throws.
            sFile = sFile.Substring(8, sFile.Length - 8);
            char[] array = sFile.ToCharArray();
            System.Array.Reverse(array);
            sFile = LuaDES.DecryptDES(new string(array));
        } else
        if (MyAssetBundle.GetInstance().IsUseLocalScript()) {
            //local script
            string entext = LocalScript.GetCode(sScriptName);
            // Caches the still-encoded local text so a later Require of this name takes the pack
            // branch above.
            m_ScriptContainer[sScriptName] = entext;
            sFile = entext;

            sFile = sFile.Substring(8, sFile.Length - 8);
            char[] array = sFile.ToCharArray();
            System.Array.Reverse(array);
            sFile = LuaDES.DecryptDES(new string(array));
        }

        // A script in no pack, with local scripts off, is reported as not found.
        if (sFile == null) {
            DebugView.LogError("chunk " + sScriptName + " not found");
            return;
        }

        //convert to char array
        char[] data = sFile.ToCharArray();

        //Strip byte order mark
        if (data.Length > 0 && data[0] == '\ufeff') {
            sFile = new string(data, 1, data.Length - 1);
        }
        // The script name becomes the chunk name, so Lua errors and DoString's log name the
        // script.
        DoString(sFile, sScriptName);

        // DoString logs and swallows errors, so the name is marked loaded whether or not the chunk
        // ran without error.
        m_ScriptsLoaded[sScriptName] = true;
    }

    public ListDictionary GetLuaTableDict(string sFullName) {
        // Uses m_L directly, so unlike DoString this needs a live state and fails when m_L is
        // null.
        return m_L.GetTableDict(m_L.GetTable(sFullName));
    }

    public void BindScript(GameObject go, string sScriptFullname) {
        // Reuses an existing LuaScript component on the object or adds one, then attaches the
        // script and initialises it.
        LuaScript ls = go.GetComponent<LuaScript>();
        if (ls == null) {
            ls = go.AddComponent<LuaScript>();
        }
        ls.AddScript(sScriptFullname);
        ls.InitScript();
    }

    /// <summary>
    /// An object without a LuaScript component is left untouched.
    /// </summary>
    public void RemoveScript(GameObject go, string sScriptFullname) {
        LuaScript ls = go.GetComponent<LuaScript>();
        if (ls == null) {
            return;
        }
        ls.RemoveScript(sScriptFullname);
    }

    /// <summary>
    /// Only LuaScriptObject assets whose name starts with the pack prefix are kept; e.g.
    /// "Pack_Script_ui.login" is stored under "ui.login", and a later asset with the same key
    /// overwrites an earlier one.
    /// </summary>
    public void OnDownloadScript(string sFile, Object[] objects) {
        foreach (Object obj in objects) {
            LuaScriptObject lso = obj as LuaScriptObject;
            if (lso == null) {
                continue;
            }
            string name = obj.name;
            string pre = "Pack_Script_";
            if (name.StartsWith(pre)) {
                string key = name.Substring(pre.Length);
                m_ScriptContainer[key] = lso.m_Data;
            }
        }
        DebugView.Log("下载" + sFile + "成功");
    }

    /// <summary>
    /// For each dotted name, runs one Lua chunk per prefix that creates an empty table only where
    /// the global path is nil; e.g. "ui.login.panel" creates ui, then ui.login, then
    /// ui.login.panel.
    /// </summary>
    public void BuildNamespace() {
        List<string> listPackName = null;
        // Names come from the local script list when local scripts are on, otherwise from whatever
        // packs have been stored so far.
        if (MyAssetBundle.GetInstance().IsUseLocalScript()) {
            listPackName = LocalScript.GetAllScriptName();
        } else {
            listPackName = new List<string>(m_ScriptContainer.Keys);
        }
        
        foreach (string str in listPackName) {
            string[] splitarr = str.Split('.');
            string curpath = string.Empty;
            foreach (string ns in splitarr) {
                // The first segment starts the path with no leading dot; later segments are
                // appended after a dot.
                if (string.IsNullOrEmpty(curpath))
                {
                    curpath += ns;
                }
                else
                {
                    curpath += ("." + ns);
                }
                // The nil check leaves existing tables alone, so shared prefixes and repeated runs
                // are harmless.
                string code = string.Format("if {0} == nil then\n\t{0} = {1}\nend", curpath, "{}");
                DoString(code, "building namespace " + curpath);
            }
        }
    }

    public void LuaReset() {
        // Only schedules the reset thirty frames ahead; the work happens in RealLuaReset, called
        // from LateUpdate.
        m_ResetFrame = Time.frameCount + 30;
    }

    public bool IsReseting() {
        return m_ResetFrame != -1;
    }

    public void LuaCollect() {
        DoString("collectgarbage(\"collect\")", "LuaCollect");
    }

    /// <summary>
    /// Tears down in order: network connection, touch handlers, cached functions and frame
    /// callouts, then a last collection, then the state itself.
    /// </summary>
    public void RealLuaReset() {
        Connection connection = Connection.GetInstance();
        if (connection != null) {
            connection.Disconnect(true);
            connection.ResetData();
        }
        ClearEasyTouchHandler();
        // Cached functions and frame callouts are released while the old state still exists, since
        // they hold references into it.
        RemoveAllLuaFunction();
        LuaFrameCallOut lfo = LuaFrameCallOut.GetInstance();
        lfo.RemoveAll();
        LuaCollect();
        if (m_L != null) {
            m_L.Dispose();
            m_L = null;
        }
        m_L = new LuaState();
        // Loaded flags and stored script text are both cleared, so every script must be stored and
        // required again for the new state.
        m_ScriptsLoaded = new Dictionary<string, bool>();
        m_ScriptContainer = new Dictionary<string, string>();
        m_LoadAll = false;

        MyAssetBundle mab = MyAssetBundle.GetInstance();
        // Restarting the asset bundle loader is what brings the scripts back after the state is
        // rebuilt.
        mab.DoStart();
    }

    public void Init() {
        DebugView.FlushAddLog("debug 77");
        // Namespace tables are built first so scripts required next can assign into their dotted
        // paths.
        BuildNamespace();
        DebugView.FlushAddLog("debug 88");
        m_LoadAll = true;
        DebugView.FlushAddLog("debug 99");
        // Loads the entry script, then calls its StartGame function as a chunk named "init".
        Require("init");
        DebugView.FlushAddLog("debug 101");
        DoString("init.StartGame()", "init");
        DebugView.FlushAddLog("debug 102");
    }

    public bool IsLoadAll() {
        return m_LoadAll;
    }

    public object JSONDeserializeObject(string json) {
        // Hands the JSON text straight to SimpleJson and returns whatever object it builds.
        return SimpleJson.SimpleJson.DeserializeObject(json);
    }

    /// <summary>
    /// The function name is resolved each time the event fires, through CallFunction; an empty or
    /// null name makes the delegate do nothing.
    /// </summary>
    public void AddEventDelegate(object l, string sFuncName) {
        List<EventDelegate> list = (List<EventDelegate>)l;
        EventDelegate.Add(list, () => {
            if (!string.IsNullOrEmpty(sFuncName)) {
                CallFunction(sFuncName);
            }
        });
    }

    /// <summary>
    /// Same as the overload above, but the table is passed as the Lua function's only argument.
    /// </summary>
    public void AddEventDelegate(object l, string sFuncName, LuaTable tbl) {
        List<EventDelegate> list = (List<EventDelegate>)l;
        EventDelegate.Add(list, () => {
            if (!string.IsNullOrEmpty(sFuncName)) {
                CallFunction(sFuncName, tbl);
            }
        });
    }

    /// <summary>
    /// Uses EventDelegate.Set instead of Add, so the list ends up with this handler in place of
    /// what it held.
    /// </summary>
    public void SetEventDelegate(object l, string sFuncName, LuaTable tbl) {
        List<EventDelegate> list = (List<EventDelegate>)l;
        EventDelegate.Set(list, () => {
            if (!string.IsNullOrEmpty(sFuncName)) {
                CallFunction(sFuncName, tbl);
            }
        });
    }

    public void SetEventDelegate(object l, string sFuncName) {
        List<EventDelegate> list = (List<EventDelegate>)l;
        EventDelegate.Set(list, () => {
            if (!string.IsNullOrEmpty(sFuncName)) {
                CallFunction(sFuncName);
            }
        });
    }

    /// <summary>
    /// Holds the LuaFunction itself rather than a name, so the same function runs even if the
    /// global is later redefined; a null function makes the handler do nothing.
    /// </summary>
    public void SetEventFunction(object l, LuaFunction func, LuaTable tbl) {
        List<EventDelegate> list = (List<EventDelegate>)l;
        EventDelegate.Set(list, () => {
            if (func != null) {
                func.Call(tbl);
            }
        });
    }

    /// <summary>
    /// Each branch assigns rather than adds, so it replaces any earlier handler of that type on the
    /// object; an unknown type leaves the listener unchanged.
    /// </summary>
    public void SetEventListener(GameObject gobj, string sType,  string sFuncName) {
        UIEventListener uiel = UIEventListener.Get(gobj);
        if (sType == "onDrag") {
            // Lua receives the object and the event's own value, here the drag delta; the branches
            // below follow the same pattern with their own second argument.
            uiel.onDrag = (GameObject go, Vector2 delta) => {
                CallFunction(sFuncName, go, delta);
            };
        } else
        if (sType == "onPress") {
            uiel.onPress = (GameObject go, bool state) => {
                CallFunction(sFuncName, go, state);
            };
        } else
        if (sType == "onSubmit") {
            uiel.onSubmit = (GameObject go) => {
                CallFunction(sFuncName, go);
            };
        } else
        if (sType == "onClick") {
            uiel.onClick = (GameObject go) => {
                CallFunction(sFuncName, go);
            };
        } else
        if (sType == "onDoubleClick") {
            uiel.onDoubleClick = (GameObject go) => {
                CallFunction(sFuncName, go);
            };
        } else
        if (sType == "onHover") {
            uiel.onHover = (GameObject go, bool state) => {
                CallFunction(sFuncName, go, state);
            };
        } else
        if (sType == "onSelect") {
            uiel.onSelect = (GameObject go, bool state) => {
                CallFunction(sFuncName, go, state);
            };
        } else
        if (sType == "onScroll") {
            uiel.onScroll = (GameObject go, float delta) => {
                CallFunction(sFuncName, go, delta);
            };
        } else
        if (sType == "onDrop") {
            uiel.onDrop = (GameObject go, GameObject draggedObject) => {
                CallFunction(sFuncName, go, draggedObject);
            };
        } else
        if (sType == "onKey") {
            uiel.onKey = (GameObject go, KeyCode key) => {
                CallFunction(sFuncName, go, key);
            };
        }
    }

    /// <summary>
    /// Same event types as SetEventListener, but the handler calls the given LuaFunction directly,
    /// and a null function makes every handler a no-op.
    /// </summary>
    public void SetEventListener2(GameObject gobj, string sType, LuaFunction func) {
        UIEventListener uiel = UIEventListener.Get(gobj);
        if (sType == "onDrag") {
            uiel.onDrag = (GameObject go, Vector2 delta) => {
                if (func != null) {
                    func.Call(go, delta);
                }
            };
        }
        else
        if (sType == "onPress") {
            uiel.onPress = (GameObject go, bool state) => {
                if (func != null) {
                    func.Call(go, state);
                }
            };
        }
        else
        if (sType == "onSubmit") {
            uiel.onSubmit = (GameObject go) => {
                if (func != null) {
                    func.Call(go);
                }
            };
        }
        else
        if (sType == "onClick") {
            uiel.onClick = (GameObject go) => {
                if (func != null) {
                    func.Call(go);
                }
            };
        }
        else
        if (sType == "onDoubleClick") {
            uiel.onDoubleClick = (GameObject go) => {
                if (func != null) {
                    func.Call(go);
                }
            };
        }
        else
        if (sType == "onHover") {
            uiel.onHover = (GameObject go, bool state) => {
                if (func != null) {
                    func.Call(go, state);
                }
            };
        }
        else
        if (sType == "onSelect") {
            uiel.onSelect = (GameObject go, bool state) => {
                if (func != null) {
                    func.Call(go, state);
                }
            };
        }
        else
        if (sType == "onScroll") {
            uiel.onScroll = (GameObject go, float delta) => {
                if (func != null) {
                    func.Call(go, delta);
                }
            };
        }
        else
        if (sType == "onDrop") {
            uiel.onDrop = (GameObject go, GameObject draggedObject) => {
                if (func != null) {
                    func.Call(go, draggedObject);
                }
            };
        }
        else
        if (sType == "onKey") {
            uiel.onKey = (GameObject go, KeyCode key) => {
                if (func != null) {
                    func.Call(go, key);
                }
            };
        }
    }

    /// <summary>
    /// Unlike the listener methods, handlers are added with +=, so calling this twice for one type
    /// makes the function run twice per event; they stay until ClearEasyTouchHandler runs, which
    /// RealLuaReset does.
    /// </summary>
    public void SetEasyTouchHandle2(string sType, LuaFunction func) {
        // Every branch passes the Gesture as the only argument; an unrecognised type name adds
        // nothing.
        if (sType == "On_PinchIn") {
            EasyTouch.On_PinchIn += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_PinchOut") {
            EasyTouch.On_PinchOut += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_Cancel") {
            EasyTouch.On_Cancel += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_Cancel2Fingers") {
            EasyTouch.On_Cancel2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_TouchStart") {
            EasyTouch.On_TouchStart += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_TouchDown") {
            EasyTouch.On_TouchDown += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_TouchUp") {
            EasyTouch.On_TouchUp += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_SimpleTap") {
            EasyTouch.On_SimpleTap += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_DoubleTap") {
            EasyTouch.On_DoubleTap += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_LongTapStart") {
            EasyTouch.On_LongTapStart += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_LongTap") {
            EasyTouch.On_LongTap += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_LongTapEnd") {
            EasyTouch.On_LongTapEnd += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_DragStart") {
            EasyTouch.On_DragStart += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_Drag") {
            EasyTouch.On_Drag += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_DragEnd") {
            EasyTouch.On_DragEnd += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_SwipeStart") {
            EasyTouch.On_SwipeStart += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_Swipe") {
            EasyTouch.On_Swipe += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_SwipeEnd") {
            EasyTouch.On_SwipeEnd += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_TouchStart2Fingers") {
            EasyTouch.On_TouchStart2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_TouchDown2Fingers") {
            EasyTouch.On_TouchDown2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_TouchUp2Fingers") {
            EasyTouch.On_TouchUp2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_SimpleTap2Fingers") {
            EasyTouch.On_SimpleTap2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_DoubleTap2Fingers") {
            EasyTouch.On_DoubleTap2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_LongTapStart2Fingers") {
            EasyTouch.On_LongTapStart2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_LongTap2Fingers") {
            EasyTouch.On_LongTap2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_LongTapEnd2Fingers") {
            EasyTouch.On_LongTapEnd2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_Twist") {
            EasyTouch.On_Twist += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_TwistEnd") {
            EasyTouch.On_TwistEnd += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_PinchEnd") {
            EasyTouch.On_PinchEnd += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_DragStart2Fingers") {
            EasyTouch.On_DragStart2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_Drag2Fingers") {
            EasyTouch.On_Drag2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_DragEnd2Fingers") {
            EasyTouch.On_DragEnd2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_SwipeStart2Fingers") {
            EasyTouch.On_SwipeStart2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        } else
        if (sType == "On_SwipeEnd2Fingers") {
            EasyTouch.On_SwipeEnd2Fingers += (Gesture g) => {
                if (func != null) {
                    func.Call(g);
                }
            };
        }
    }

    public void ClearEasyTouchHandler() {
        // Delegates entirely to EasyTouch, which RealLuaReset calls before the Lua state is
        // replaced.
        EasyTouch.ClearEasyTouchHandler();
    }

    public void SetWrapContentInitializeItem(UIWrapContent wrapContent, LuaFunction func) {
        // Replaces any earlier initialiser; func is called with no null check, so it must be
        // non-null when an item is initialised.
        wrapContent.onInitializeItem = (GameObject go, int wrapIndex, int realIndex) => {
            func.Call(go, wrapIndex, realIndex);
        };
    }
}
