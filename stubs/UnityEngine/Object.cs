// Stand-in for the Unity engine (not rebuilt): objects, components and messages, as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString()
        {
            if (m_Destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed");
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            EngineLoop.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null) go.m_DontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject) return ((GameObject)original).Clone(null);
            if (original is Component) return ((Component)original).gameObject.Clone(null).GetComponent(original.GetType());
            Object copy = (Object)Activator.CreateInstance(original.GetType());
            CopyFields(original, copy, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// Every instance field, private and unserialized ones too, is copied by reference here,
        /// with map swapping originals from the cloned tree for their copies; Unity's Instantiate
        /// copies only serialized fields and makes deep copies of serializable class, array and
        /// list values.
        /// </summary>
        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (map != null && v != null && map.ContainsKey(v)) v = map[v];
                    f.SetValue(to, v);
                }
            }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() where T : class { return m_GameObject.GetComponents<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_GameObject.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Awoken && gameObject.activeInHierarchy) EngineLoop.Invoke(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool m_Awoken;
        internal bool m_Started;
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;
        internal MonoBehaviour m_Owner;
        internal bool m_Done;
        internal int m_LastFrame;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        internal float m_Until;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = this;
            co.m_Stack.Push(routine);
            EngineLoop.StepCoroutine(co);
            if (!co.m_Done) EngineLoop.AddCoroutine(co);
            return co;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        private Transform m_Transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.Register(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (activeInHierarchy != wasActive) EngineLoop.OnActiveChanged(this, !wasActive);
        }

        /// <summary>
        /// Matches the whole name only, unlike Unity, which also reads a name containing '/' as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.AllObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Unity 4 finds the class by name in the game's scripts; an unknown name logs an error and gives null.
        public Component AddComponent(string className)
        {
            Type t = Types.FindScriptType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: class '" + className + "' not found");
                return null;
            }
            return AddComponent(t);
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type) == null) AddComponent(rc.m_Type);
            if (activeInHierarchy) EngineLoop.Awaken(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) return c as T;
            return null;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) list.Add(c as T);
            return list.ToArray();
        }

        // Calls the method of that name on every component (any visibility), as Unity does.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // Messages here also reach the components of an inactive object, unlike Unity, which
            // sends no messages to inactive objects.
            bool received = false;
            foreach (Component c in new List<Component>(m_Components))
            {
                if (c.m_Destroyed) continue;
                MethodInfo m = EngineLoop.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                EngineLoop.Call(c, m, ps.Length == 0 ? new object[0] : new object[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal GameObject Clone(Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CloneTree(map);
            copy.name = name + "(Clone)";
            FixReferences(copy, map);
            if (parent != null) copy.transform.parent = parent;
            EngineLoop.AwakenTree(copy);
            return copy;
        }

        private GameObject CloneTree(Dictionary<object, object> map)
        {
            // The copy takes over the active flag, layer, local placement and components, but its
            // tag stays Untagged here, unlike Unity, where a clone keeps the original's tag.
            GameObject copy = new GameObject(name);
            copy.m_ActiveSelf = m_ActiveSelf;
            copy.layer = layer;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyLocal(transform);
            foreach (Component c in m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.m_GameObject = copy;
                copy.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform)
            {
                GameObject cg = child.gameObject.CloneTree(map);
                cg.transform.parent = copy.transform;
            }
            return copy;
        }

        private void FixReferences(GameObject copy, Dictionary<object, object> map)
        {
            foreach (KeyValuePair<object, object> kv in map)
            {
                if (kv.Key is Component && !(kv.Key is Transform))
                {
                    Component copyComponent = (Component)kv.Value;
                    GameObject owner = copyComponent.m_GameObject;
                    CopyFields(kv.Key, kv.Value, map);
                    copyComponent.m_GameObject = owner;
                    if (copyComponent is Behaviour) ((Behaviour)copyComponent).m_Awoken = ((Behaviour)copyComponent).m_Started = false;
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEulerAngles); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Transform parent
        {
            get { return m_Parent; }
            // Only the parent link changes here, and the local position, angles and scale stay as
            // they are, so the world position can move; in Unity, setting parent keeps the world
            // position, rotation and scale and changes the local values instead.
            set
            {
                if (m_Parent != null) m_Parent.m_Children.Remove(this);
                m_Parent = value;
                if (value != null) value.m_Children.Add(this);
            }
        }

        // World position: the parents' offsets and scales applied (rotation is not used by the scripts).
        public Vector3 position
        {
            get
            {
                Vector3 p = localPosition;
                for (Transform t = m_Parent; t != null; t = t.m_Parent)
                    p = new Vector3(p.x * t.localScale.x, p.y * t.localScale.y, p.z * t.localScale.z) + t.localPosition;
                return p;
            }
        }

        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

        internal void CopyLocal(Transform from)
        {
            localPosition = from.localPosition;
            localEulerAngles = from.localEulerAngles;
            localScale = from.localScale;
        }
    }
}
