// Stand-in for UnityEngine.Object: Unity's null (a destroyed object == null), Instantiate, deferred Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [SerializeField] string m_Name;
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set
            {
                if (this is Component c) c.gameObject.m_Name = value;
                else m_Name = value;
            }
        }

        // Unity's null: a reference to a destroyed object compares equal to null and converts to false.
        static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate: copies by the serialization rule (see Serialization.cs) ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serialization.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Serialization.Clone(original, position, rotation);
        }

        // ---- Destroy: takes effect at the end of the frame ----

        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || Engine.s_PendingDestroy.Contains(obj)) return;
            Engine.s_PendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_KeepOnLoad = true;
        }

        // Active objects only (components on objects active in hierarchy), in creation order.
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            // Only components are scanned, so FindObjectsOfType<GameObject>() returns an empty
            // array here, whereas Unity returns the active GameObjects.
            foreach (Component c in Engine.s_Components)
            {
                if (c is T t && !c.m_Destroyed && c.gameObject.activeInHierarchy) found.Add(t);
            }
            return found.ToArray();
        }

        // ---- Immediate destruction (end of frame, scene unload, Engine.Reset) ----

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go)
            {
                Transform parent = go.transform.parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                List<GameObject> tree = new List<GameObject>();
                go.CollectTree(tree, false);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        // Only OnDestroy is sent here, not OnDisable; Unity calls OnDisable on
                        // enabled behaviours before their OnDestroy.
                        if (c.m_Awoken) LifeCycle.Send(c, "OnDestroy");
                    }
                }
                foreach (GameObject g in tree)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                }
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c.m_Awoken) LifeCycle.Send(c, "OnDestroy");
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }
    }
}
