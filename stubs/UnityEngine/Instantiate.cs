// Stand-in for Unity's Object.Instantiate machinery (Unity engine, not available here): a deep clone of a
// GameObject hierarchy (names, tags, layers, active flags, local poses, components). Script fields are copied
// as Unity's serializer would (public, not [NonSerialized], of serializable types; arrays, lists and
// [Serializable] classes deep-copied); engine components copy all their fields. References to objects inside
// the cloned hierarchy are pointed at their clones. The clone then wakes up (Awake/OnEnable).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static Object Instantiate(Object original, bool posed, Vector3 position, Quaternion rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source is null)
            {
                Object copy = original.ShallowClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneNode(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            Transform rt = root.transform;
            if (posed) { rt.localPos = position; rt.localRot = rotation; }
            else { rt.localPos = source.transform.position; rt.localRot = source.transform.rotation; }
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
                p.Value.OnCloned(p.Key);
            }
            Activate(root);
            return map[original];
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeSelfField = src.activeSelfField;
            Transform st = src.transform, dt = dst.transform;
            dt.localPos = st.localPos;
            dt.localRot = st.localRot;
            dt.localScl = st.localScl;
            map[src] = dst;
            map[st] = dt;
            if (parent is not null) { dt.parentTr = parent; parent.children.Add(dt); }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = dst;
                dst.components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.children) CloneNode(child.go, dt, map, pairs);
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                if (t == typeof(Behaviour)) { ((Behaviour)dst).enabledField = ((Behaviour)src).enabledField; continue; }
                bool engine = t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    object value = f.GetValue(src);
                    if (engine) { f.SetValue(dst, Remap(value, map)); continue; }
                    // Only public fields of a script are copied. Unity's serializer also copies
                    // private fields marked [SerializeField], so such a field keeps its default
                    // value in the clone here, unlike Unity.
                    if (!f.IsPublic || f.IsNotSerialized) continue;
                    object copy;
                    if (CopySerialized(value, f.FieldType, map, 0, out copy)) f.SetValue(dst, copy);
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            return o is not null && map.TryGetValue(o, out mapped) ? mapped : value;
        }

        // Copies a value the way Unity serializes a field of that type; false when Unity would not serialize it.
        static bool CopySerialized(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = null;
            if (depth > 7) return false;
            if (typeof(Object).IsAssignableFrom(type)) { copy = Remap(value, map); return true; }
            if (type == typeof(string) || type.IsPrimitive || type.IsEnum) { copy = value; return true; }
            if (type.IsValueType)
            {
                if (type.Namespace != "UnityEngine" && (type.Attributes & TypeAttributes.Serializable) == 0) return false;
                copy = value;
                return true;
            }
            if (type.IsArray)
            {
                Type e = type.GetElementType();
                if (type.GetArrayRank() != 1 || e.IsArray || !SerializableElement(e)) return false;
                if (value == null) return true;
                var src = (Array)value;
                Array arr = Array.CreateInstance(e, src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object item;
                    if (CopySerialized(src.GetValue(i), e, map, depth + 1, out item)) arr.SetValue(item, i);
                }
                copy = arr;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = type.GetGenericArguments()[0];
                if (e.IsArray || !SerializableElement(e)) return false;
                if (value == null) return true;
                var list = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)value)
                {
                    object item;
                    CopySerialized(x, e, map, depth + 1, out item);
                    list.Add(item);
                }
                copy = list;
                return true;
            }
            if (!SerializableClass(type)) return false;
            // A null instance of a serializable class stays null in the copy. Unity's serializer
            // cannot store null for such a field and gives the clone a new instance.
            if (value == null) return true;
            // The copy is built from the value's runtime class, so a subclass instance keeps its
            // subclass. Unity's serializer, outside [SerializeReference], rebuilds the field by
            // its declared type.
            Type rt = value.GetType();
            object obj = rt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(rt, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(rt);
            for (Type t = rt; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    object item;
                    if (CopySerialized(f.GetValue(value), f.FieldType, map, depth + 1, out item)) f.SetValue(obj, item);
                }
            copy = obj;
            return true;
        }

        static bool SerializableElement(Type e)
        {
            return typeof(Object).IsAssignableFrom(e) || e == typeof(string) || e.IsPrimitive || e.IsEnum
                || (e.IsValueType && (e.Namespace == "UnityEngine" || (e.Attributes & TypeAttributes.Serializable) != 0))
                || SerializableClass(e);
        }

        // As the Inspector does for a component added in the editor: a serialized field left null becomes
        // an empty string, an empty array or list, or a new instance of its serializable class.
        internal static void FillSerialized(object target, int depth)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Only public fields reach this check, since the search above asks for public
                    // fields alone. A private [SerializeField] field left null stays null here,
                    // whereas Unity fills it like a public one.
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && SerializableElement(ft.GetElementType())) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && SerializableElement(ft.GetGenericArguments()[0])) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (SerializableClass(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(ft);
                        FillSerialized(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
        }

        static bool SerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Attributes & TypeAttributes.Serializable) != 0
                && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }
    }
}
