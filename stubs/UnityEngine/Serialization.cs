// Stand-in for Unity's serialization: [SerializeField], AddComponent's filling of null fields, Instantiate's copy.
//
// A serialized field: public or [SerializeField], not static/readonly/const/[NonSerialized], not a
// delegate, of a type Unity serializes: primitive, enum, string, UnityEngine.Object, struct,
// [Serializable] class, one-dimensional array or List<T> of these, or `object` (reference copied).
// Other fields (Dictionary, 2D arrays, plain classes, private state) keep the clone's initial value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    internal static class Serialization
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.FieldType == typeof(object) || IsSerializable(f.FieldType)))
                    {
                        fields.Add(f);
                    }
                }
            }
            return s_Fields[type] = fields.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsByRef) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsValueType || IsSerializableClass(t);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && !(t.Namespace ?? "").StartsWith("System");
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- AddComponent: no null array, List, string or [Serializable] class, recursively ----

        internal static void Fill(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(target);
                if (v == null)
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (IsList(ft)) v = Activator.CreateInstance(ft);
                    else if (IsSerializableClass(ft) && depth < MaxDepth) v = New(ft);
                    else continue;
                    f.SetValue(target, v);
                }
                if (depth < MaxDepth && (IsSerializableClass(ft) || (ft.IsValueType && !ft.IsPrimitive && !ft.IsEnum)))
                {
                    Fill(v, depth + 1);
                    if (ft.IsValueType) f.SetValue(target, v);   // v is a boxed copy
                }
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            GameObject copy = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            LifeCycle.ActiveChanged(copy, false);
            return map[original];
        }

        // The objects and components, silently (no Awake yet); fields are copied afterwards.
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Type[] rect = source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
            GameObject go = new GameObject(source.name, rect);
            go.tag = source.tag;
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                map[c] = c is Transform ? go.transform : go.CreateComponent(c.GetType());
            }
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            foreach (Transform child in source.transform.m_Children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
            }
        }

        static object Copy(object value, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || declared == typeof(object) || value is Delegate) return value;
            if (depth >= MaxDepth) return t.IsValueType ? value : null;
            if (t.IsArray)
            {
                Array from = (Array)value;
                Array to = Array.CreateInstance(t.GetElementType(), from.Length);
                for (int i = 0; i < from.Length; i++) to.SetValue(Copy(from.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return to;
            }
            if (IsList(t))
            {
                IList to = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) to.Add(Copy(item, t.GetGenericArguments()[0], map, depth + 1));
                return to;
            }
            if (t.IsValueType)
            {
                CopyFields(value, value, map, depth + 1);   // value is already a boxed copy
                return value;
            }
            object copy = New(t);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
