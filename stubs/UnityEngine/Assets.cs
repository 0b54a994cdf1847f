// Stand-in of the Unity engine's art assets (Sprite, Texture, Texture2D, AudioClip, Material, Shader): state only, no pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] internal int m_Width;
        [SerializeField] internal int m_Height;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public class Texture2D : Texture
    {
        [SerializeField] internal byte[] m_Data;

        public Texture2D() { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            m_Data = (byte[])data.Clone();
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                m_Width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                m_Height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            // Any non-empty data counts as loaded, while Unity returns false for bytes it cannot
            // decode.
            return true;
        }

        /// <summary>
        /// Returns the loaded bytes unchanged, while Unity encodes the texture's pixels.
        /// </summary>
        public byte[] EncodeToPNG() => m_Data == null ? new byte[0] : (byte[])m_Data.Clone();
        public void Apply() { }
    }

    public class Sprite : Object
    {
        [SerializeField] internal Texture2D m_Texture;
        [SerializeField] internal Rect m_Rect;
        [SerializeField] internal Vector2 m_Pivot;

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Vector2 pivot => m_Pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_Name = texture != null ? texture.name : "" };
        }

        /// <summary>
        /// pixelsPerUnit is ignored here.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }

    public class AudioClip : Object
    {
        [SerializeField] internal float m_Length = 0f;
        public float length => m_Length;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // An unknown name makes a new Shader here, while Unity's Find returns null.
            if (!s_Shaders.TryGetValue(name, out Shader s) || s == null) s_Shaders[name] = s = new Shader { m_Name = name };
            return s;
        }
    }

    public class Material : Object
    {
        [SerializeField] internal Shader m_Shader;
        [SerializeField] internal Color m_Color = Color.white;
        [SerializeField] internal Texture m_MainTexture;

        public Material(Shader shader) { m_Shader = shader; m_Name = shader != null ? shader.name : ""; }
        public Material(Material source) { m_Shader = source.m_Shader; m_Color = source.m_Color; m_MainTexture = source.m_MainTexture; m_Name = source.name; }
        internal Material() { }

        public Shader shader { get => m_Shader; set => m_Shader = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public Texture mainTexture { get => m_MainTexture; set => m_MainTexture = value; }
    }
}
