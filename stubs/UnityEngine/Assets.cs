// Stand-in for Unity's placeholder assets: Sprite, Texture, Texture2D, Material, and Resources (a registry the start fills).
using System.Collections.Generic;

namespace UnityEngine
{
    // A sprite is only its name here: `new Sprite { name = "R" }`.
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    // A picture of width x height pixels, all black at first.
    public class Texture2D : Texture
    {
        readonly int m_Width;
        readonly int m_Height;
        readonly Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.black;
        }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < m_Width && y >= 0 && y < m_Height) m_Pixels[y * m_Width + x] = color;
        }

        // Outside the picture it repeats (Unity's default wrap mode).
        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0) return Color.black;
            x = (x % m_Width + m_Width) % m_Width;
            y = (y % m_Height + m_Height) % m_Height;
            return m_Pixels[y * m_Width + x];
        }
    }

    public class Material : Object
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Vector2 m_MainTextureOffset;
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material()
        {
        }

        // A copy of source (what Renderer.material hands out).
        public Material(Material source)
        {
            name = source.name;
            m_Color = source.m_Color;
            m_MainTextureOffset = source.m_MainTextureOffset;
            foreach (KeyValuePair<string, float> pair in source.m_Floats) m_Floats[pair.Key] = pair.Value;
        }

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Vector2 mainTextureOffset { get { return m_MainTextureOffset; } set { m_MainTextureOffset = value; } }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }
    }

    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> s_Assets = new List<KeyValuePair<string, Object>>();

        // Stand-in extra: registers asset under path (what a Resources folder held).
        public static void Add(string path, Object asset)
        {
            s_Assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        // The assets registered under exactly this path that are T, in the order added.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            foreach (KeyValuePair<string, Object> pair in s_Assets)
            {
                if (pair.Key == path && pair.Value is T t) found.Add(t);
            }
            return found.ToArray();
        }

        // Called by Engine.Reset.
        internal static void Reset()
        {
            s_Assets.Clear();
        }
    }
}
