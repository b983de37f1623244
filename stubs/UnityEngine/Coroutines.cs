// Stand-in for Unity's coroutines: YieldInstruction, WaitForSeconds, Coroutine and their scheduler.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Name;           // the method name it was started by, if any
        internal bool m_Done;
        internal int m_YieldFrame;        // frame of the last yield: resumes in a later frame
        internal float m_ResumeAt;        // WaitForSeconds: time to resume at
    }

    internal static class Coroutines
    {
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: routine is null");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            Engine.s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs to the next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(e);
                more = false;
            }
            if (co.m_Done) return;   // stopped while it ran
            if (!more)
            {
                co.m_Done = true;
                return;
            }
            object current = co.m_Routine.Current;
            co.m_YieldFrame = Engine.s_Frame;
            co.m_ResumeAt = current is WaitForSeconds w ? Time.time + w.m_Seconds : 0f;
        }

        // The frame's coroutine phase (after Update).
        internal static void Tick()
        {
            foreach (Coroutine co in Engine.s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed)
                {
                    co.m_Done = true;
                    continue;
                }
                if (co.m_YieldFrame >= Engine.s_Frame || Time.time + Engine.Epsilon < co.m_ResumeAt) continue;
                Step(co);
            }
            Engine.s_Coroutines.RemoveAll(co => co.m_Done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            StopNamed(owner, null);
        }

        // Stops the owner's coroutines started under that name (null: all of them).
        internal static void StopNamed(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in Engine.s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, owner) && (name == null || co.m_Name == name)) co.m_Done = true;
            }
        }
    }
}
