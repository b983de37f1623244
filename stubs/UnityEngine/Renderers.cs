// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer, TextMesh and LineRenderer: their state only, nothing is drawn (except the screen picture, see Engine).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [SerializeField] int m_SortingOrder;
        Material m_Instance;    // this renderer's own copy, made by the material getter

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        // As in Unity, reading material gives this renderer its own copy of the material it was given
        // (made at the first read), so changing it changes this renderer only.
        public Material material
        {
            get
            {
                if ((object)m_Instance == null || (object)m_Material != m_Instance)
                {
                    m_Instance = m_Material != null ? new Material(m_Material) : new Material();
                    m_Instance.name = (m_Material != null ? m_Material.name : "Default-Material") + " (Instance)";
                    m_Material = m_Instance;
                }
                return m_Instance;
            }
            set
            {
                m_Material = value;
                m_Instance = null;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_FlipX;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, value < 0 ? 0 : value); }
        }

        // The older name of setting positionCount.
        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        // Sets the first positionCount points (fewer if the array is shorter).
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i];
        }
    }
}
