// Stand-in for the Unity engine (not rebuilt): the frame loop that the host runs in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static List<GameObject> s_Objects = new List<GameObject>();
        private static List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        internal static Stopwatch s_Clock = Stopwatch.StartNew();

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static void Unregister(GameObject go) { s_Objects.Remove(go); }

        internal static List<GameObject> AllObjects() { return new List<GameObject>(s_Objects); }

        // One engine frame: Start, FixedUpdate, Update, coroutines, LateUpdate, then destroys; kept to targetFrameRate.
        public static void Frame()
        {
            float frameStart = Time.realtimeSinceStartup;
            Time.frameCount++;
            // Time.time is the real clock at the start of the frame here, unlike Unity, where it
            // is game time scaled by Time.timeScale, which does not exist in this stub.
            Time.time = frameStart;
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (!b.m_Started && !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.m_Started = true;
                    Invoke(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it on a fixed
            // timestep, zero or several times in one frame.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            RunDestroys(false);
            Input.keysDown.Clear();
            if (Application.targetFrameRate > 0)
            {
                float wait = 1f / Application.targetFrameRate - (Time.realtimeSinceStartup - frameStart);
                if (wait > 0) Thread.Sleep((int)(wait * 1000));
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        // Runs frames until the condition holds; false when maxFrames pass first.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void SendApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        // Loads a new scene: every object not kept by DontDestroyOnLoad is destroyed.
        public static void LoadScene()
        {
            foreach (GameObject go in AllObjects())
                if (go.transform.parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
        }

        // Ends the play session: every object is destroyed and the frame count starts again.
        public static void Reset()
        {
            foreach (GameObject go in AllObjects()) DestroyNow(go);
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            Time.frameCount = 0;
        }

        private static List<Behaviour> ActiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.m_Awoken && b.enabled && !b.m_Destroyed) list.Add(b);
                }
            }
            return list;
        }

        private static void Broadcast(string method, params object[] args)
        {
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (b.m_Destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (method.EndsWith("Update") && !b.m_Started) continue;
                Invoke(b, method, args);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                }
            }
            s_Methods[key] = m;
            return m;
        }

        internal static void Invoke(Component c, string method, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), method);
            if (m == null) return;
            object[] callArgs = m.GetParameters().Length == 0 ? new object[0] : args;
            if (callArgs.Length != m.GetParameters().Length) return;
            Call(c, m, callArgs);
        }

        // A script's exception is logged and the frame goes on, as in Unity.
        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Awaken(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            if (b.m_Awoken) return;
            b.m_Awoken = true;
            Invoke(b, "Awake");
            if (b.enabled && !b.m_Destroyed) Invoke(b, "OnEnable");
        }

        internal static void AwakenTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) Awaken(c);
            foreach (Transform child in go.transform) AwakenTree(child.gameObject);
        }

        internal static void OnActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null) continue;
                    if (!b.m_Awoken) Awaken(b);
                    else if (b.enabled) Invoke(b, "OnEnable");
                }
            }
            else
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.m_Awoken && b.enabled) Invoke(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.m_ActiveSelf) OnActiveChanged(child.gameObject, nowActive);
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, time));
        }

        private static void RunDestroys(bool all)
        {
            foreach (KeyValuePair<Object, float> kv in s_PendingDestroy.ToArray())
            {
                if (all || kv.Value <= Time.time)
                {
                    s_PendingDestroy.Remove(kv);
                    DestroyNow(kv.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            DestroyNow(obj, false);
        }

        // A destroyed object and its children get OnDisable, all of them, before any OnDestroy.
        private static void DestroyNow(Object obj, bool disabled)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (!disabled && go.activeInHierarchy) OnActiveChanged(go, false);
                foreach (Transform child in go.transform) DestroyNow(child.gameObject, true);
                foreach (Component c in go.m_Components.ToArray()) DestroyNow(c, true);
                go.m_Destroyed = true;
                if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
                s_Objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                Behaviour b = comp as Behaviour;
                if (b != null && b.m_Awoken)
                {
                    if (!disabled && b.enabled && b.gameObject.activeInHierarchy) Invoke(b, "OnDisable");
                    Invoke(b, "OnDestroy");
                }
                StopCoroutines(comp as MonoBehaviour);
                comp.m_Destroyed = true;
                comp.gameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        internal static void AddCoroutine(Coroutine co) { s_Coroutines.Add(co); }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner == null) return;
            s_Coroutines.RemoveAll(co => ReferenceEquals(co.m_Owner, owner));
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner.m_Destroyed) { s_Coroutines.Remove(co); continue; }
                // A coroutine whose object is inactive is only skipped here and resumes when the
                // object is activated again, unlike Unity, which stops a behaviour's coroutines
                // when its object is deactivated.
                if (!co.m_Owner.gameObject.activeInHierarchy || co.m_LastFrame == Time.frameCount) continue;
                StepCoroutine(co);
                if (co.m_Done) s_Coroutines.Remove(co);
            }
        }

        // Resumes the coroutine when what it waits for is over: a frame (null), WaitForSeconds, a WWW, another coroutine.
        internal static void StepCoroutine(Coroutine co)
        {
            co.m_LastFrame = Time.frameCount;
            while (true)
            {
                object w = co.m_Waiting;
                if (w is WaitForSeconds)
                {
                    WaitForSeconds ws = (WaitForSeconds)w;
                    if (Time.time < ws.m_Until) return;
                }
                else if (w is WWW && !((WWW)w).isDone) return;
                else if (w is Coroutine && !((Coroutine)w).m_Done) return;
                else if (w is IEnumerator) { co.m_Stack.Push((IEnumerator)w); }
                co.m_Waiting = null;

                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                    continue;
                }
                co.m_Waiting = top.Current;
                if (co.m_Waiting is WaitForSeconds) ((WaitForSeconds)co.m_Waiting).m_Until = Time.time + ((WaitForSeconds)co.m_Waiting).m_Seconds;
                if (co.m_Waiting == null) return;
                if (co.m_Waiting is IEnumerator) continue;
            }
        }
    }
}
