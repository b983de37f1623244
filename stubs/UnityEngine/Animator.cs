// Stand-in for UnityEngine.Animator: keeps its parameters and plays nothing; events (stand-in extra) stand in for what the clips did.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // When parameter is set to value, method is sent to the animator's object after delay seconds.
        [Serializable]
        class Event
        {
            public string parameter;
            public object value;
            public string method;
            public float delay;
            public object argument;
        }

        [SerializeField] List<Event> m_Events = new List<Event>();
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();   // runtime only

        // Stand-in extra: each time SetBool/SetInteger/SetTrigger sets parameter to value (a
        // trigger counts as true), even to the value it had, method is sent (SendMessage, with
        // argument if not null) to this animator's gameObject after delay seconds, unless the
        // parameter has changed by then (the animation no longer plays).
        public void AddEvent(string parameter, object value, string method, float delay = 0f, object argument = null)
        {
            m_Events.Add(new Event { parameter = parameter, value = value, method = method, delay = delay, argument = argument });
        }

        public void SetBool(string name, bool value) { Set(name, value); }
        public void SetInteger(string name, int value) { Set(name, value); }
        public void SetTrigger(string name) { Set(name, true); }

        // No clips to play.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }

        void Set(string name, object value)
        {
            m_Parameters[name] = value;
            foreach (Event e in m_Events.ToArray())
            {
                if (e.parameter != name || !Equals(e.value, value)) continue;
                string method = e.method;
                object argument = e.argument;
                Engine.After(e.delay, this, () =>
                {
                    if (Equals(m_Parameters[name], value)) gameObject.SendMessage(method, argument);
                });
            }
        }
    }
}
