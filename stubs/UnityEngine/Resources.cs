// Stand-in for the Unity engine (not rebuilt): assets, Resources folders and AssetBundles.
// Prefabs (.prefab) and ScriptableObject assets (.asset) use one plain JSON format:
//   {"type": "LuaScriptObject", "m_Data": "..."}                       a ScriptableObject and its public fields
//   {"components": [{"type": "ParticleSystem"}], "children": [{"name": "x", ...}]}   a GameObject
// A component field may point at a component inside the same prefab: {"ref": "child/path"}.
// An AssetBundle file is a zip of such asset files; its first entry is the main asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes;

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public class Font : Object { }

    public class Material : Object { }

    public static class Resources
    {
        private static string s_DataPath;
        private static List<string> s_Folders = new List<string>();

        // Every folder named Resources below Application.dataPath, merged as Unity does.
        private static List<string> Folders()
        {
            if (s_DataPath == Application.dataPath) return s_Folders;
            s_DataPath = Application.dataPath;
            s_Folders = new List<string>();
            Collect(s_DataPath);
            return s_Folders;
        }

        private static void Collect(string dir)
        {
            if (!Directory.Exists(dir)) return;
            foreach (string sub in Directory.GetDirectories(dir))
            {
                string n = Path.GetFileName(sub);
                if (n == "bin" || n == "obj" || n.StartsWith(".")) continue;
                if (n == "Resources") s_Folders.Add(sub);
                Collect(sub);
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>
        /// Each call parses the file on disk again, so repeated loads give new objects, whereas
        /// Unity returns the same loaded asset.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string folder in Folders())
            {
                string dir = Path.GetDirectoryName(Path.Combine(folder, path));
                if (!Directory.Exists(dir)) continue;
                foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                {
                    if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path)) continue;
                    Object o = AssetFile.Read(Path.GetFileName(file), File.ReadAllBytes(file));
                    if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing here; in Unity it frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>
        /// Frees nothing and returns nothing here; Unity's version returns an AsyncOperation and
        /// unloads assets no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class AssetBundle : Object
    {
        private List<Object> m_Assets = new List<Object>();

        public static AssetBundle CreateFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            AssetBundle bundle = new AssetBundle();
            bundle.name = Path.GetFileName(path);
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    MemoryStream ms = new MemoryStream();
                    using (Stream s = entry.Open()) s.CopyTo(ms);
                    Object o = AssetFile.Read(entry.Name, ms.ToArray());
                    if (o != null) bundle.m_Assets.Add(o);
                }
            }
            return bundle;
        }

        public Object mainAsset { get { return m_Assets.Count > 0 ? m_Assets[0] : null; } }

        public Object Load(string name, Type type)
        {
            foreach (Object o in m_Assets)
                if (o.name == name && type.IsInstanceOfType(o)) return o;
            return null;
        }

        public Object[] LoadAll() { return m_Assets.ToArray(); }

        /// <summary>
        /// Does nothing here; in Unity it frees the bundle, and with true also destroys objects
        /// loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    internal static class AssetFile
    {
        public static Object Read(string fileName, byte[] data)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            Object o = null;
            if (ext == ".txt" || ext == ".json" || ext == ".bytes" || ext == ".xml" || ext == ".csv")
            {
                o = new TextAsset { m_Bytes = data };
            }
            else if (ext == ".png" || ext == ".jpg")
            {
                o = Texture2D.FromFile(data);
            }
            else if (ext == ".ttf")
            {
                o = new Font();
            }
            else if (ext == ".asset")
            {
                using (JsonDocument doc = JsonDocument.Parse(data))
                {
                    Type t = Types.GetType(doc.RootElement.GetProperty("type").GetString(), "Assembly-CSharp");
                    o = (Object)Activator.CreateInstance(t);
                    SetFields(o, doc.RootElement, null);
                }
            }
            else if (ext == ".prefab")
            {
                using (JsonDocument doc = JsonDocument.Parse(data))
                {
                    List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();
                    GameObject go = BuildPrefab(doc.RootElement, name, pending);
                    foreach (KeyValuePair<object, JsonElement> kv in pending) SetFields(kv.Key, kv.Value, go);
                    o = go;
                }
            }
            if (o != null) o.name = name;
            return o;
        }

        // A prefab is an inactive template: its scripts wake in the copies that Instantiate makes.
        private static GameObject BuildPrefab(JsonElement e, string name, List<KeyValuePair<object, JsonElement>> pending)
        {
            GameObject go = new GameObject(name);
            EngineLoop.Unregister(go);
            JsonElement v;
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    Type t = Types.FindScriptType(c.GetProperty("type").GetString());
                    Component comp = (Component)Activator.CreateInstance(t);
                    comp.m_GameObject = go;
                    go.m_Components.Add(comp);
                    pending.Add(new KeyValuePair<object, JsonElement>(comp, c));
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                    BuildPrefab(c, c.GetProperty("name").GetString(), pending).transform.parent = go.transform;
            }
            return go;
        }

        private static void SetFields(object target, JsonElement e, GameObject root)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (f == null) continue;
                f.SetValue(target, Convert(p.Value, f.FieldType, root));
            }
        }

        private static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Array)
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(x, item, root));
                if (!type.IsArray) return list;
                Array arr = Array.CreateInstance(item, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                Transform t = root.transform;
                foreach (string part in v.GetProperty("ref").GetString().Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Transform next = null;
                    foreach (Transform c in t) if (c.name == part) next = c;
                    t = next;
                }
                return type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(type);
            }
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            return System.Convert.ChangeType(v.GetDouble(), type);
        }
    }
}
