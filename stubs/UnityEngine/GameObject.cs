// Stand-in for UnityEngine.GameObject: components, active state with Awake/OnEnable on activation, tag, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_KeepOnLoad;
        [ThreadStatic] internal static GameObject s_Adding;   // the object a component under construction belongs to

        /// <summary>
        /// Any string can be assigned to tag in this stub, while Unity rejects a tag that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object")
        {
        }

        // With typeof(RectTransform) among the components its transform is a RectTransform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Engine.s_Objects.Add(this);
            transform = (Transform)CreateComponent(rect ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    if (!t.gameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            LifeCycle.ActiveChanged(this, was);
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Fills null serialized arrays/Lists/strings/[Serializable] classes, then Awake+OnEnable
        // at once on an active object (deferred while a scene is being built).
        public Component AddComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || typeof(Transform).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: can't add a " + type.Name + " to '" + name + "'");
                return null;
            }
            Component c = CreateComponent(type);
            Serialization.Fill(c, 0);
            LifeCycle.Wake(c);
            return c;
        }

        // A component with no life cycle yet (used by AddComponent and Instantiate).
        internal Component CreateComponent(Type type)
        {
            GameObject previous = s_Adding;
            s_Adding = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                s_Adding = previous;
            }
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.s_Components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed) found.Add(t);
            }
            return found.ToArray();
        }

        // This object first, then its children depth first; inactive ones only if includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(tree, !includeInactive);
            List<T> found = new List<T>();
            foreach (GameObject go in tree) found.AddRange(go.GetComponents<T>());
            return found.ToArray();
        }

        internal void CollectTree(List<GameObject> into, bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy) return;
            into.Add(this);
            foreach (Transform child in transform.m_Children) child.gameObject.CollectTree(into, activeOnly);
        }

        // ---- Find, messages ----

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.s_Objects)
            {
                // Names are compared whole, so a path such as "Parent/Child" finds nothing here,
                // whereas Unity's GameObject.Find treats a name containing '/' as a path through
                // the hierarchy.
                if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        // Calls methodName (any visibility, no parameter or one) on every MonoBehaviour of this
        // object, enabled or not. Nothing reaches an inactive object. No receiver logs an error.
        public void SendMessage(string methodName, object value = null)
        {
            if (!SendMessageIfAny(methodName, value) && activeInHierarchy)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal bool SendMessageIfAny(string methodName, object value)
        {
            if (m_Destroyed || !activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = LifeCycle.FindMethod(c.GetType(), methodName, true);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
                LifeCycle.Invoke(c, m, args);
            }
            return received;
        }
    }
}
