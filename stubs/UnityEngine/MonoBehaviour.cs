// Stand-in for UnityEngine.MonoBehaviour and Unity's messages (Awake, OnEnable, Start, Update, OnDestroy) found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = LifeCycle.FindMethod(GetType(), methodName, false);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine co = StartCoroutine((IEnumerator)m.Invoke(this, null));
            if (co != null) co.m_Name = methodName;
            return co;
        }

        // Stops this behaviour's coroutines that were started under that name.
        public void StopCoroutine(string methodName)
        {
            Coroutines.StopNamed(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        // Calls methodName after `time` seconds, even if this behaviour is disabled by then, unless destroyed.
        public void Invoke(string methodName, float time)
        {
            MethodInfo m = LifeCycle.FindMethod(GetType(), methodName, false);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.s_Invokes.Add(new Engine.Timed(Time.time + time, this, () => LifeCycle.Invoke(this, m, null)));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    // Unity's messages reach any component type that declares them (private or not, in it or a base class).
    internal static class LifeCycle
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, bool oneParameterToo)
        {
            if (s_Methods.TryGetValue((type, name, oneParameterToo), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (n == 0 || (n == 1 && oneParameterToo)))
                    {
                        found = m;
                        if (n == 0) break;
                    }
                }
            }
            return s_Methods[(type, name, oneParameterToo)] = found;
        }

        // A game callback: an exception is printed and the loop goes on.
        internal static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Engine.Report(e);
                return null;
            }
        }

        internal static object Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, false);
            return m == null ? null : Invoke(c, m, null);
        }

        static bool IsLive(Component c)
        {
            return !c.m_Destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        // Awake once its object is active in hierarchy, then OnEnable if enabled. Nothing while a scene is built.
        internal static void Wake(Component c)
        {
            if (Engine.s_Deferring || c.m_Destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (FindMethod(c.GetType(), "Start", false) != null || FindMethod(c.GetType(), "Update", false) != null)
                {
                    Engine.s_PendingStart.Add(c);
                }
                Send(c, "Awake");
            }
            if (!c.m_Live && IsLive(c))
            {
                c.m_Live = true;
                Send(c, "OnEnable");
            }
        }

        // After SetActive/reparenting: wake or put to sleep the objects whose activeInHierarchy changed.
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            List<GameObject> tree = new List<GameObject>();
            go.CollectTree(tree, false);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (now)
                    {
                        Wake(c);
                    }
                    else
                    {
                        c.m_Live = false;
                        if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                    }
                }
            }
        }

        // After a scene build: every component not yet awake/enabled, in creation order.
        internal static void WakeAll()
        {
            foreach (Component c in Engine.s_Components.ToArray()) Wake(c);
        }

        // Start (in creation order) for every live component that has not started; repeated so that
        // components created during Start start in the same frame.
        internal static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (Component c in Engine.s_PendingStart.ToArray())
                {
                    if (!c.m_Destroyed && !IsLive(c)) continue;
                    Engine.s_PendingStart.Remove(c);
                    if (c.m_Destroyed) continue;
                    c.m_Started = true;
                    again = true;
                    if (Send(c, "Start") is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
                }
            }
        }

        internal static void RunUpdates()
        {
            foreach (Component c in Engine.s_Components.ToArray())
            {
                if (!c.m_Started || !IsLive(c)) continue;
                MethodInfo m = FindMethod(c.GetType(), "Update", false);
                if (m != null) Invoke(c, m, null);
            }
        }
    }
}
