// Stand-in for UnityEngine.Transform and RectTransform: local TRS under a parent, world position/rotation, hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Inverse(m_Parent.rotation) * value; }
        }

        /// <summary>
        /// Internal here, where Unity's Transform.lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                for (Transform t = m_Parent; t != null; t = t.m_Parent)
                {
                    s = Scale(s, t.m_LocalScale);
                }
                return s;
            }
        }

        // A local point of this transform in world space: scale, rotate, move, up to the root.
        internal Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                p = t.m_LocalRotation * Scale(p, t.m_LocalScale) + t.m_LocalPosition;
            }
            return p;
        }

        /// <summary>
        /// TransformPoint and InverseTransformPoint are internal here, where Unity's Transform has
        /// them as public methods.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            p = Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }

        // ---- Hierarchy ----

        // Setting parent keeps the world position, rotation and (roughly) scale, as Unity does.
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if ((object)newParent == m_Parent) return;
            for (Transform t = newParent; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("Can't make '" + name + "' a child of itself or of its own child.");
                    return;
                }
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            GameObject oldRoot = root.gameObject;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this);
            else gameObject.m_KeepOnLoad = oldRoot.m_KeepOnLoad;   // stays in its scene
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            LifeCycle.ActiveChanged(gameObject, wasActive);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_Children.ToArray()) child.parent = null;
        }

        /// <summary>
        /// A root transform is left where it is here, while Unity moves it to the end of its
        /// scene's root objects.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
        }

        // ---- Movement (Space.Self) ----

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Translate(float x, float y, float z)
        {
            position = position + rotation * new Vector3(x, y, z);
        }

        // A unit quaternion's inverse.
        static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }

    // UI objects: its position is in screen pixels (see Camera).
    public sealed class RectTransform : Transform
    {
    }
}
