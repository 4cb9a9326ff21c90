// Stand-in for the Unity engine (not Unity's code): Resources.Load. A data file under the
// Resources folder beside the build output loads as a TextAsset. A prefab path whose last part
// names a component class gives a blank placeholder prefab (the prefab art is not in the
// project): a GameObject with that component whose serialized Component and GameObject fields
// hold blank child objects, and whose arrays and lists of them hold PlaceholderArrayLength blanks.
// A component added to a placeholder brings the components its RequireComponent names.
//
// Views. What a prefab holds beyond its blank fields ships with the game as the view of its
// component class, Resources/Views/<Class>.txt. It is applied whenever the placeholder maker
// makes that component: as the prefab itself or as the blank of a field. One line per object:
//
//     PATH [Component [name=value ...]] ...
//
// PATH is the object from the component's own object ("." is that object, "a/b" the child b of
// its child a; blank fields are children named as their field, array entries as the field and
// the index: "ms0"). Missing objects on the path are made. Each Component token takes that
// component of the object, adding it (with its blank fields and its own view) when the object has
// none; the name=value tokens after it set that component's field or property (public or not).
// A value is read by the member's type: text, a number, true/false, an enum name, a vector as
// "x,y,z", or, for a GameObject or component, the PATH of that object (the component of that type
// on it). A number given to an array of components or GameObjects makes it that long, with blank
// entries. "//" lines and blank lines are skipped; values hold no spaces. Examples:
//
//     btn_Guild  UIButtonMessage target=. functionName=OnShowGuild
//     dyPannel/template  UIChalengeListSlot
//     ip_TypeTip  UIInput label=lb_TypeTip eventReceiver=. InputChangeFunctionName=OnInputChange
//     content_text  Transform parent=single_message
//     .  UINewTortchHotchBottomDetail ls_Items=4
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
    }

    public static class Resources
    {
        public static int PlaceholderArrayLength = 12;
        const int MaxDepth = 4;
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly Dictionary<Type, string[]> s_Views = new Dictionary<Type, string[]>();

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
                    Component c = Made(go, component, -1, new HashSet<Type>());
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
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null) AddDetached(go, req.m_Type0);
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
            return Made(child, type, depth, chain);
        }

        /// <summary>Adds the component with its blank fields and its view, unless its class is being made already.</summary>
        static Component Made(GameObject go, Type type, int depth, HashSet<Type> chain)
        {
            Component c = AddDetached(go, type);
            if (chain.Add(type))
            {
                Fill(c, depth + 1, chain);
                ApplyView(c, depth + 1, chain);
                chain.Remove(type);
            }
            return c;
        }

        static string[] ViewOf(Type type)
        {
            string[] lines;
            if (!s_Views.TryGetValue(type, out lines))
            {
                string file = Path.Combine(Folder, "Views", type.Name + ".txt");
                lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                s_Views[type] = lines;
            }
            return lines;
        }

        /// <summary>Applies the view of the component's class to the object it sits on (see the top of the file).</summary>
        static void ApplyView(Component owner, int depth, HashSet<Type> chain)
        {
            string[] lines = ViewOf(owner.GetType());
            for (int n = 0; n < lines.Length; n++)
            {
                string[] tokens = lines[n].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length == 0 || tokens[0].StartsWith("//")) continue;
                try
                {
                    GameObject go = At(owner.transform, tokens[0], true).gameObject;
                    Component part = null;
                    for (int i = 1; i < tokens.Length; i++)
                    {
                        int eq = tokens[i].IndexOf('=');
                        if (eq < 0) part = Part(go, tokens[i], depth, chain);
                        else if (part == null) throw new FormatException("no component before " + tokens[i]);
                        else Set(part, tokens[i].Substring(0, eq), tokens[i].Substring(eq + 1), owner.transform, depth, chain);
                    }
                }
                catch (Exception e) when (!(e is InvalidDataException))
                {
                    throw new InvalidDataException("Views/" + owner.GetType().Name + ".txt line " + (n + 1) + ": " + e.Message, e);
                }
            }
        }

        /// <summary>The object at the path from root; with make, the missing ones on the way are made.</summary>
        static Transform At(Transform root, string path, bool make)
        {
            if (path == ".") return root;
            Transform t = root;
            foreach (string name in path.Split('/'))
            {
                Transform next = t.Find(name);
                if (next == null)
                {
                    if (!make) throw new FormatException("no object " + path);
                    next = new GameObject(name, true).transform;
                    next.AttachTo(t);
                }
                t = next;
            }
            return t;
        }

        static Component Part(GameObject go, string typeName, int depth, HashSet<Type> chain)
        {
            Type type = Scene.FindType(typeName);
            if (type == null) throw new FormatException("no component class " + typeName);
            Component c = go.GetComponent(type);
            return c != null ? c : Made(go, type, depth, chain);
        }

        static void Set(Component part, string name, string value, Transform root, int depth, HashSet<Type> chain)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = part.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, all | BindingFlags.DeclaredOnly);
                PropertyInfo p = f == null ? t.GetProperty(name, all | BindingFlags.DeclaredOnly) : null;
                if (f == null && p == null) continue;
                Type type = f != null ? f.FieldType : p.PropertyType;
                object v = type.IsArray && Blankable(type.GetElementType())
                    ? Resized((Array)(f != null ? f.GetValue(part) : p.GetValue(part)), int.Parse(value), part, name, type.GetElementType(), depth, chain)
                    : Parse(value, type, root);
                if (f != null) f.SetValue(part, v);
                else p.SetValue(part, v);
                return;
            }
            throw new FormatException(part.GetType().Name + " has no member " + name);
        }

        /// <summary>The array made that long: the first entries kept, the others blank; dropped blanks leave the prefab.</summary>
        static Array Resized(Array old, int length, Component owner, string name, Type element, int depth, HashSet<Type> chain)
        {
            Array a = Array.CreateInstance(element, length);
            int have = old == null ? 0 : old.Length;
            for (int i = 0; i < Math.Max(length, have); i++)
            {
                if (i < length) a.SetValue(i < have ? old.GetValue(i) : Blank(owner, name + i, element, depth, chain), i);
                else if (old.GetValue(i) is Object o && o)
                {
                    Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
                    if (t.parent == owner.transform) t.AttachTo(null);
                }
            }
            return a;
        }

        static object Parse(string value, Type type, Transform root)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(GameObject)) return At(root, value, false).gameObject;
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component c = At(root, value, false).GetComponent(type);
                if (c == null) throw new FormatException("no " + type.Name + " on " + value);
                return c;
            }
            if (type != typeof(Vector2) && type != typeof(Vector3) && type != typeof(Vector4))
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            float[] n = value.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).Concat(new float[4]).ToArray();
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            return new Vector4(n[0], n[1], n[2], n[3]);
        }
    }
}
