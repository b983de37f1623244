// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject; Behaviour adds enabled.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;     // Awake has been called
        internal bool m_Live;       // OnEnable has been called and it has not been disabled since
        internal bool m_Started;    // Start has been called

        public Component()
        {
            m_GameObject = GameObject.s_Adding;
        }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        // Enabling calls OnEnable (and Awake if due); disabling stops Update but not coroutines.
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (value) LifeCycle.Wake(this);
                else m_Live = false;
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy; }
        }
    }
}
