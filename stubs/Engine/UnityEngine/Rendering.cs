// Stand-in for UnityEngine rendering types: Renderer, MeshRenderer, SkinnedMeshRenderer,
// LineRenderer, Material, Shader, Texture, Texture2D, RenderTexture, Mesh, MeshFilter, TextMesh,
// Plane, GeometryUtility, GL, Graphics. They only record state (materials, colours, positions,
// text...); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();

        // Shaders are not loaded here: each name stands for one blank shader object.
        public static Shader Find(string name)
        {
            Shader shader;
            // Any name yields a shader, and the same object each time, unlike Unity's Shader.Find,
            // which gives null for a name with no shader.
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_PropertyIds.TryGetValue(name, out id))
            {
                // Ids count up from 1 in order of first request, unlike the engine's own property
                // ids.
                id = s_PropertyIds.Count + 1;
                s_PropertyIds[name] = id;
            }
            return id;
        }

        internal static string IdToName(int id)
        {
            foreach (KeyValuePair<string, int> pair in s_PropertyIds)
                if (pair.Value == id) return pair.Key;
            return null;
        }
    }

    // A material records the shader and the properties set on it; HasProperty tells whether a
    // property was set (there is no shader source to say which ones it declares).
    public class Material : Object
    {
        Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Shader shader;
        public int renderQueue = -1;

        // For a blank material standing for missing art.
        Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            m_Properties = new Dictionary<string, object>(source.m_Properties);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public bool HasProperty(string name) { return m_Properties.ContainsKey(name); }

        T Get<T>(string name, T fallback)
        {
            object value;
            return m_Properties.TryGetValue(name, out value) && value is T ? (T)value : fallback;
        }

        public void SetColor(string name, Color value) { m_Properties[name] = value; }
        public Color GetColor(string name) { return Get(name, new Color()); }
        public void SetFloat(string name, float value) { m_Properties[name] = value; }
        public void SetVector(string name, Vector4 value) { m_Properties[name] = value; }
        /// <summary>
        /// Only ids handed out by PropertyToID map back to a name; any other id gives a null name,
        /// and the dictionary then throws ArgumentNullException, whereas Unity accepts any id.
        /// </summary>
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IdToName(nameID), value); }
        public void SetTexture(string name, Texture value) { m_Properties[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_Properties[name + "_ST.offset"] = value; m_Properties[name] = GetTexture(name); }
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;
        public TextureWrapMode wrapMode;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Default = 7
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public int depth;
        public RenderTextureFormat format;
        public int antiAliasing = 1;

        RenderTexture() { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // Unity gives a renderer-owned copy on first access of mesh.
        public Mesh mesh
        {
            get
            {
                if ((object)sharedMesh == null) return null;
                if (!m_Owned)
                {
                    sharedMesh = Instantiate(sharedMesh);
                    m_Owned = true;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; m_Owned = false; }
        }
        bool m_Owned;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        Material[] m_Materials = new Material[0];
        // The copies this renderer made for itself (not carried over by Instantiate).
        [NonSerialized] Material[] m_Own;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterials = new Material[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Own = null;
            }
        }

        // As in Unity: the first use of material(s) gives this renderer its own copies.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) sharedMaterials = new Material[] { new Material((Shader)null) { name = "Default-Material" } };
                return Instance(0);
            }
            set
            {
                sharedMaterial = value;
                m_Own = (Material[])m_Materials.Clone();
            }
        }

        public Material[] materials
        {
            get
            {
                Material[] list = new Material[m_Materials.Length];
                for (int i = 0; i < list.Length; i++) list[i] = Instance(i);
                return list;
            }
            set
            {
                sharedMaterials = value;
                m_Own = (Material[])m_Materials.Clone();
            }
        }

        Material Instance(int index)
        {
            if (m_Own == null || m_Own.Length != m_Materials.Length) m_Own = new Material[m_Materials.Length];
            Material shared = m_Materials[index];
            if ((object)m_Own[index] == null && (object)shared != null)
            {
                m_Own[index] = new Material(shared) { name = shared.name + " (Instance)" };
                m_Materials[index] = m_Own[index];
            }
            return m_Materials[index];
        }

        // The mesh's bounds moved to the object (a point at its position when there is no mesh).
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if ((object)filter != null && filter.sharedMesh != null)
                {
                    Bounds local = filter.sharedMesh.bounds;
                    Bounds b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                    Vector3 e = local.extents;
                    for (int i = 0; i < 8; i++)
                        b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                    return b;
                }
                return new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// The line holds exactly two positions and has no positionCount to change that, unlike
        /// Unity's LineRenderer; SetPosition with an index outside 0..1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public Plane(Vector3 inNormal, float d)
        {
            normal = inNormal.normalized;
            distance = d;
        }

        public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }
    }

    public static class GeometryUtility
    {
        // The six planes of the camera's view volume, normals pointing inward: left, right, bottom,
        // top, near, far.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            float n = camera.nearClipPlane, f = camera.farClipPlane;
            Vector3 ln = camera.ViewportToWorldPoint(new Vector3(0f, 0f, n)), lf = camera.ViewportToWorldPoint(new Vector3(0f, 0f, f));
            Vector3 rn = camera.ViewportToWorldPoint(new Vector3(1f, 1f, n)), rf = camera.ViewportToWorldPoint(new Vector3(1f, 1f, f));
            Vector3 tl = camera.ViewportToWorldPoint(new Vector3(0f, 1f, n)), br = camera.ViewportToWorldPoint(new Vector3(1f, 0f, n));
            Vector3 tlf = camera.ViewportToWorldPoint(new Vector3(0f, 1f, f)), brf = camera.ViewportToWorldPoint(new Vector3(1f, 0f, f));
            Vector3 fwd = camera.transform.forward;
            Plane[] planes = new Plane[6];
            planes[0] = Through(ln, tl, lf, rn);    // left
            planes[1] = Through(rn, br, rf, ln);    // right
            planes[2] = Through(ln, br, lf, rn);    // bottom
            planes[3] = Through(rn, tl, rf, ln);    // top
            planes[4] = new Plane(fwd, ln);         // near
            planes[5] = new Plane(-fwd, lf);        // far
            return planes;
        }

        // The plane through a, b, c, facing the inside point.
        static Plane Through(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
        {
            Vector3 normal = Vector3.Cross(b - a, c - a).normalized;
            Plane p = new Plane(normal, a);
            if (p.GetDistanceToPoint(inside) < 0f) p = new Plane(-normal, a);
            return p;
        }

        // True unless the box lies wholly outside one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane p in planes)
            {
                float r = e.x * Math.Abs(p.normal.x) + e.y * Math.Abs(p.normal.y) + e.z * Math.Abs(p.normal.z);
                if (p.GetDistanceToPoint(c) + r < 0f) return false;
            }
            return true;
        }
    }

    // Nothing is drawn: these keep the calls' effects only where the stand-in has state for them.
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { Clear(clearDepth, clearColor, backgroundColor, 1f); }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Leaves dest unchanged, whereas Unity renders source into dest through the material's
        /// shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
