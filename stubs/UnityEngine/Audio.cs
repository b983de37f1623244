// Stand-in for UnityEngine.AudioClip, AudioSource and UnityEngine.Audio.AudioMixerSnapshot: silent placeholders that keep time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_Length;

        AudioClip()
        {
        }

        // A clip of lengthSamples samples per channel at frequency Hz: length = lengthSamples / frequency.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
        }

        public float length { get { return m_Length; } }
    }

    // Plays its clip silently: isPlaying until clip.length seconds have passed or Stop.
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        float m_PlayStart;      // runtime only
        bool m_Playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = value < 0f ? 0f : value > 1f ? 1f : value; } }

        public bool isPlaying
        {
            get { return m_Playing && m_Clip != null && Time.time < m_PlayStart + m_Clip.length; }
        }

        public void Play()
        {
            m_Playing = true;
            m_PlayStart = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}

namespace UnityEngine.Audio
{
    // `new AudioMixerSnapshot { name = "menu" }`; TransitionTo records it in current.
    public class AudioMixerSnapshot : Object
    {
        // Stand-in extra: the snapshot last transitioned to (null at first).
        public static AudioMixerSnapshot current;

        public void TransitionTo(float timeToReach)
        {
            current = this;
        }
    }
}
