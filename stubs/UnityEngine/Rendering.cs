// Stand-in for UnityEngine (Unity's engine): rendering types that only hold what is set on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Find never returns null here: any name, including null (stored under the empty string),
        /// yields a cached shader made on demand and remade once destroyed, whereas Unity returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            name = name ?? "";
            if (!s_shaders.TryGetValue(name, out var s) || s._destroyed) s_shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
        HashSet<string> m_Keywords = new HashSet<string>();

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { CopyFrom(source); name = source?.name ?? ""; }
        void CopyFrom(Material s)
        {
            if (s == null) return;
            shader = s.shader;
            renderQueue = s.renderQueue;
            m_Floats = new Dictionary<string, float>(s.m_Floats);
            m_Colors = new Dictionary<string, Color>(s.m_Colors);
            m_Vectors = new Dictionary<string, Vector4>(s.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(s.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(s.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(s.m_Scales);
            m_Keywords = new HashSet<string>(s.m_Keywords);
        }
        internal override Object CloneAsset() { return new Material(this); }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public void SetFloat(string n, float v) { m_Floats[n] = v; }
        public float GetFloat(string n) { return m_Floats.TryGetValue(n, out var v) ? v : 0f; }
        public void SetTexture(string n, Texture v) { m_Textures[n] = v; }
        public Texture GetTexture(string n) { return m_Textures.TryGetValue(n, out var v) ? v : null; }
        public void SetTextureOffset(string n, Vector2 v) { m_Offsets[n] = v; }
        public Vector2 GetTextureOffset(string n) { return m_Offsets.TryGetValue(n, out var v) ? v : Vector2.zero; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        protected Texture() { }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        public Texture2D(int width, int height) { this.width = Math.Max(1, width); this.height = Math.Max(1, height); m_Pixels = new Color[this.width * this.height]; }
        internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.m_Pixels = (Color[])m_Pixels.Clone(); return t; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public sealed class Mesh : Object
    {
    }

    public sealed class Font : Object
    {
        public Font() { }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [NonSerialized] bool m_Instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); } }
        // Reading .material(s) gives this renderer its own copies, like Unity.
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; m_Instanced = true; }
        }
        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Standard")) };
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] bool m_Orthographic;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        /// <summary>
        /// The setter ignores its value and the getter always derives the ratio from the screen
        /// size, whereas in Unity setting aspect overrides the ratio until ResetAspect is called.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }

        // The first enabled, active camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.LiveGameObjects())
                {
                    if (!g.activeInHierarchy || g.tag != "MainCamera") continue;
                    foreach (var c in g._components) if (c is Camera cam && !cam._destroyed && cam._enabled) return cam;
                }
                return null;
            }
        }

        // Simple projection from the camera's transform (perspective or orthographic).
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var v = transform.InverseTransformPoint(p);
            float halfH = m_Orthographic ? m_OrthographicSize : Math.Max(1e-4f, v.z) * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            if (halfH == 0f) halfH = 1e-4f;
            if (halfW == 0f) halfW = 1e-4f;
            return new Vector3(0.5f + v.x / (2f * halfW), 0.5f + v.y / (2f * halfH), v.z);
        }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public sealed class Light : Behaviour
    {
        [SerializeField] LightType m_Type = LightType.Point;
        public LightType type { get { return m_Type; } set { m_Type = value; } }
    }
}
