// Stand-in for UnityEngine.ParticleSystem: no particles, it only counts as playing for main.duration seconds after Play (or after it comes to life, with playOnAwake).
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        [SerializeField] MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
        [SerializeField] bool m_PlayOnAwake = true;
        float m_PlayStart = Time.time;   // runtime only: a copy comes to life when it is made
        bool m_Played;

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying
        {
            get { return (m_Played || m_PlayOnAwake) && Time.time < m_PlayStart + m_Duration; }
        }

        public void Play()
        {
            m_Played = true;
            m_PlayStart = Time.time;
        }

        // A view on the system's main settings: setting a property on a copy changes the system, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
        }

        // One constant, or a random value between two constants.
        [Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] float m_Constant;
            [SerializeField] float m_ConstantMin;
            [SerializeField] float m_ConstantMax;

            public MinMaxCurve(float constant)
            {
                m_Constant = constant;
                m_ConstantMin = constant;
                m_ConstantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                m_Constant = max;
                m_ConstantMin = min;
                m_ConstantMax = max;
            }

            public float constant { get { return m_Constant; } set { m_Constant = value; } }
            public float constantMin { get { return m_ConstantMin; } set { m_ConstantMin = value; } }
            public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
        }
    }
}
