// Stand-in for the Unity engine (not Unity's code): Resources.Load. A data file under the
// Resources folder beside the build output loads as a TextAsset. A prefab path whose last part
// names a component class gives a blank placeholder prefab (the prefab art is not in the
// project): a GameObject with that component whose serialized Component and GameObject fields
// hold blank child objects, and whose arrays and lists of them hold PlaceholderArrayLength blanks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        public static int PlaceholderArrayLength = 12;
        const int MaxDepth = 4;
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.Name;
            Object cached;
            if (s_Loaded.TryGetValue(key, out cached) && cached) return cached;
            Object asset = LoadFile(path, systemTypeInstance) ?? Placeholder(path, systemTypeInstance);
            if (asset != null) s_Loaded[key] = asset;
            return asset;
        }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        static Object LoadFile(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            if (file == null) return null;
            if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            return null;
        }

        static Object Placeholder(string path, Type type)
        {
            string last = path.Replace('\\', '/').Split('/').Last();
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(Object))
            {
                Type component = typeof(Component).IsAssignableFrom(type) && type != typeof(Component) ? type : Scene.FindType(last);
                var go = new GameObject(last, true);
                if (component != null && component != typeof(Transform))
                {
                    Component c = AddDetached(go, component);
                    Fill(c, 0, new HashSet<Type> { component });
                    return type == typeof(GameObject) || type == typeof(Object) ? go : (Object)c;
                }
                return type == typeof(GameObject) || type == typeof(Object) ? go : null;
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = last;
                return asset;
            }
            return null;
        }

        static Component AddDetached(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Cloner.InitDefaults(c);
            go.Attach(c);
            return c;
        }

        static bool IsKitType(Type declaring)
        {
            Assembly a = declaring.Assembly;
            return a == typeof(Object).Assembly || a.GetName().Name == "NGUI";
        }

        /// <summary>Gives the component's serialized Component and GameObject fields blank children.</summary>
        static void Fill(Component owner, int depth, HashSet<Type> chain)
        {
            if (depth >= MaxDepth) return;
            for (Type t = owner.GetType(); t != null && !IsKitType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && Blankable(ft.GetElementType()))
                    {
                        Array a = Array.CreateInstance(ft.GetElementType(), PlaceholderArrayLength);
                        for (int i = 0; i < a.Length; i++) a.SetValue(Blank(owner, f.Name + i, ft.GetElementType(), depth, chain), i);
                        f.SetValue(owner, a);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Blankable(ft.GetGenericArguments()[0]))
                    {
                        var list = (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < PlaceholderArrayLength; i++) list.Add(Blank(owner, f.Name + i, ft.GetGenericArguments()[0], depth, chain));
                        f.SetValue(owner, list);
                    }
                    else if (Blankable(ft) && f.GetValue(owner) == null)
                        f.SetValue(owner, Blank(owner, f.Name, ft, depth, chain));
                }
        }

        static bool Blankable(Type t)
        {
            return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));
        }

        static Object Blank(Component owner, string name, Type type, int depth, HashSet<Type> chain)
        {
            var child = new GameObject(name, true);
            child.transform.AttachTo(owner.transform);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            Component c = AddDetached(child, type);
            if (!chain.Contains(type))
            {
                chain.Add(type);
                Fill(c, depth + 1, chain);
                chain.Remove(type);
            }
            return c;
        }
    }
}
