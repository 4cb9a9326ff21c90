// Stand-in for the Unity engine (not Unity's code): the base of every engine object, with
// Unity's "destroyed equals null" comparison, Instantiate (a deep clone of a hierarchy whose
// references inside the clone are remapped), Destroy and the scene-wide finders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        readonly int m_InstanceId = ++s_NextId;
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return m_InstanceId; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Scene.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Scene.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Scene.Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // MemberwiseClone copies shallowly, so arrays, lists and nested objects stay
                // shared with the original, and the copy keeps the original's m_InstanceId and so
                // its GetHashCode; Unity copies serialized data into the clone and gives it a new
                // instance ID.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = Cloner.CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            Scene.Activate(clone);
            return original is GameObject ? clone : map[original];
        }
    }

    /// <summary>Copies a hierarchy as Unity's serializer would: serialized fields only, with
    /// references to objects inside the copied hierarchy pointing at their copies.</summary>
    static class Cloner
    {
        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject root = CreateCopies(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            return root;
        }

        static GameObject CreateCopies(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            map[source] = go;
            map[source.transform] = go.transform;
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            Transform t = go.transform, st = source.transform;
            if (parent != null) t.AttachTo(parent);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
                CreateCopies(child.gameObject, t, map);
            return go;
        }

        internal static bool IsEngineBookkeeping(Type declaring)
        {
            return declaring == typeof(Object) || declaring == typeof(Component) || declaring == typeof(Behaviour)
                || declaring == typeof(MonoBehaviour);
        }

        /// <summary>
        /// Gives a new component's serialized fields the values the engine's serializer gives:
        /// an empty array or list, and a new instance of a serializable class, where the field is null.
        /// </summary>
        internal static void InitDefaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                    && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && !IsEngineBookkeeping(t); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value;
                if (TryCopy(f.GetValue(from), f.FieldType, map, out value, 0)) f.SetValue(to, value);
            }
        }

        static bool TryCopy(object v, Type type, Dictionary<Object, Object> map, out object result, int depth)
        {
            result = v;
            if (v == null) return !typeof(Delegate).IsAssignableFrom(type);
            Type vt = v.GetType();
            if (v is Object o) { Object mapped; if (map.TryGetValue(o, out mapped)) result = mapped; return true; }
            if (vt.IsPrimitive || vt.IsEnum || v is string || vt.IsValueType) return true;
            if (depth > 8) return false;
            if (v is Array a)
            {
                Type et = vt.GetElementType();
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (TryCopy(a.GetValue(i), et, map, out e, depth + 1)) copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v)
                {
                    object e;
                    copy.Add(TryCopy(item, et, map, out e, depth + 1) ? e : null);
                }
                result = copy;
                return true;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt)
                && !(v is IDictionary) && vt.Assembly != typeof(object).Assembly)
            {
                // Every instance field of the class is copied, private fields without
                // SerializeField included, and the copy keeps the value's runtime type; Unity
                // copies only serialized fields and, without SerializeReference, stores such a
                // field as its declared type, so a derived instance would come back as the base
                // type.
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
                foreach (FieldInfo f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object e;
                    if (TryCopy(f.GetValue(v), f.FieldType, map, out e, depth + 1)) f.SetValue(copy, e);
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
