// Stand-in for the Unity engine: rendering (plain: keeps state, draws nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Kept collections are replaced, never changed in place, so copies made by Instantiate never share
    // later changes.
    internal static class PlainCopy
    {
        internal static Dictionary<string, T> With<T>(Dictionary<string, T> d, string key, T value)
        {
            Dictionary<string, T> n = d == null ? new Dictionary<string, T>() : new Dictionary<string, T>(d);
            n[key] = value;
            return n;
        }

        internal static T Get<T>(Dictionary<string, T> d, string key)
        {
            T v;
            if (d != null && d.TryGetValue(key, out v)) return v;
            return default(T);
        }

        internal static T[] Copy<T>(T[] a)
        {
            return a == null ? null : (T[])a.Clone();
        }
    }

    public class Camera : UnityEngine.Behaviour
    {
        private float _fieldOfView = 60f;
        private float _near = 0.3f;
        private float _far = 1000f;
        private bool _customProjection;
        private Matrix4x4 _projection;
        private bool _customWorldToCamera;
        private Matrix4x4 _worldToCamera;

        // Every camera made, in the order made (Camera.main looks through these rather than through every object).
        private static readonly List<Camera> s_Cameras = new List<Camera>();

        public Camera() { s_Cameras.Add(this); }

        // The first enabled camera on an active GameObject tagged "MainCamera".
        public static UnityEngine.Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c.destroyed);
                foreach (Camera c in s_Cameras)
                {
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        // The camera being rendered: set while its OnRenderImage messages run (Engine.RenderCameras), else null.
        public static UnityEngine.Camera current { get; internal set; }

        /// <summary>
        /// Renders nothing here; in Unity it renders the camera immediately into its target texture
        /// or the screen.
        /// </summary>
        public void Render() { }

        public float fieldOfView { get { return _fieldOfView; } set { _fieldOfView = value; } }
        public float nearClipPlane { get { return _near; } set { _near = value; } }
        public float farClipPlane { get { return _far; } set { _far = value; } }
        public UnityEngine.DepthTextureMode depthTextureMode { get; set; }
        public UnityEngine.RenderTexture targetTexture { get; set; }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        // Perspective projection from fieldOfView, aspect and the clip planes (OpenGL convention, as Unity
        // reports it), unless one was set.
        public UnityEngine.Matrix4x4 projectionMatrix
        {
            get { return _customProjection ? _projection : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
            set { _projection = value; _customProjection = true; }
        }

        // World to camera space from the camera's transform; camera space looks down -z, as in Unity.
        public UnityEngine.Matrix4x4 worldToCameraMatrix
        {
            get
            {
                if (_customWorldToCamera) return _worldToCamera;
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
            }
            set { _worldToCamera = value; _customWorldToCamera = true; }
        }

        public UnityEngine.Matrix4x4 cameraToWorldMatrix
        {
            get { return worldToCameraMatrix.inverse; }
        }
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    public class Shader : UnityEngine.Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // A shader of that name; the same object for the same name.
        public static Shader Find(string name)
        {
            // Any name, even an unknown one or null, gives a shader here; Unity returns null when
            // no shader of that name is found.
            Shader s;
            if (name != null && found.TryGetValue(name, out s) && s != null) return s;
            s = new Shader();
            s.name = name;
            if (name != null) found[name] = s;
            return s;
        }

        /// <summary>
        /// Always true here; in Unity it is false when the shader cannot run on the current
        /// graphics hardware.
        /// </summary>
        public bool isSupported { get { return true; } }
    }

    public class Material : UnityEngine.Object
    {
        private Dictionary<string, float> _floats;
        private Dictionary<string, Color> _colors;
        private Dictionary<string, Vector4> _vectors;
        private Dictionary<string, Texture> _textures;
        private Dictionary<string, Matrix4x4> _matrices;
        internal Renderer instanceOwner; // the renderer whose .material made this copy
        internal int blitCount;          // how many times Graphics.Blit used it

        public Material(UnityEngine.Shader shader)
        {
            name = "";
            this.shader = shader;
        }

        public Material(UnityEngine.Material source)
        {
            name = source.name;
            shader = source.shader;
            _floats = source._floats;
            _colors = source._colors;
            _vectors = source._vectors;
            _textures = source._textures;
            _matrices = source._matrices;
        }

        public UnityEngine.Shader shader { get; set; }

        public void SetFloat(string name, float value) { _floats = PlainCopy.With(_floats, name, value); }
        public float GetFloat(string name) { return PlainCopy.Get(_floats, name); }
        public void SetColor(string name, UnityEngine.Color value) { _colors = PlainCopy.With(_colors, name, value); }
        public Color GetColor(string name) { return PlainCopy.Get(_colors, name); }
        public void SetVector(string name, UnityEngine.Vector4 value) { _vectors = PlainCopy.With(_vectors, name, value); }
        public void SetTexture(string name, UnityEngine.Texture value) { _textures = PlainCopy.With(_textures, name, value); }
        public Texture GetTexture(string name) { return PlainCopy.Get(_textures, name); }
        public void SetMatrix(string name, UnityEngine.Matrix4x4 value) { _matrices = PlainCopy.With(_matrices, name, value); }
        public Matrix4x4 GetMatrix(string name) { return PlainCopy.Get(_matrices, name); }

        public UnityEngine.Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public UnityEngine.Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
    }

    // Per-draw overrides of material properties (used by post-processing property sheets).
    public class MaterialPropertyBlock
    {
        private Dictionary<string, float> _floats;
        private Dictionary<string, Color> _colors;
        private Dictionary<string, Matrix4x4> _matrices;

        public void SetFloat(string name, float value) { _floats = PlainCopy.With(_floats, name, value); }
        public float GetFloat(string name) { return PlainCopy.Get(_floats, name); }
        public void SetColor(string name, Color value) { _colors = PlainCopy.With(_colors, name, value); }
        public Color GetColor(string name) { return PlainCopy.Get(_colors, name); }
        public void SetMatrix(string name, Matrix4x4 value) { _matrices = PlainCopy.With(_matrices, name, value); }
        public Matrix4x4 GetMatrix(string name) { return PlainCopy.Get(_matrices, name); }
    }

    public class Renderer : UnityEngine.Component
    {
        private bool _enabled = true;
        private Material[] _materials = new Material[0];

        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        public UnityEngine.Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set
            {
                Material[] n = _materials.Length > 0 ? (Material[])_materials.Clone() : new Material[1];
                n[0] = value;
                _materials = n;
            }
        }

        public UnityEngine.Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // As in Unity: the first read gives this renderer its own copy of the shared material.
        public UnityEngine.Material material
        {
            get
            {
                if (_materials.Length == 0 || _materials[0] == null) return null;
                MakeInstances(1);
                return _materials[0];
            }
            set { sharedMaterial = value; }
        }

        public UnityEngine.Material[] materials
        {
            get
            {
                MakeInstances(_materials.Length);
                return (Material[])_materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        private void MakeInstances(int count)
        {
            Material[] n = null;
            for (int i = 0; i < count && i < _materials.Length; i++)
            {
                Material m = _materials[i];
                if (m == null || ReferenceEquals(m.instanceOwner, this)) continue;
                if (n == null) n = (Material[])_materials.Clone();
                Material copy = new Material(m);
                copy.name = m.name + " (Instance)";
                copy.instanceOwner = this;
                n[i] = copy;
            }
            if (n != null) _materials = n;
        }
    }

    public class MeshRenderer : UnityEngine.Renderer
    {
    }

    public class SkinnedMeshRenderer : UnityEngine.Renderer
    {
        public UnityEngine.Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }

        // Nothing animates, so the baked mesh is the shared mesh in its rest pose.
        public void BakeMesh(UnityEngine.Mesh mesh)
        {
            if (mesh == null) return;
            mesh.vertices = sharedMesh != null ? sharedMesh.vertices : new Vector3[0];
            mesh.colors = sharedMesh != null ? sharedMesh.colors : new Color[0];
        }
    }

    public class Mesh : UnityEngine.Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Color[] _colors = new Color[0];
        internal MeshFilter instanceOwner; // the filter whose .mesh made this copy

        public Mesh() { name = ""; }

        // As in Unity, the arrays are copies in both directions.
        public UnityEngine.Vector3[] vertices { get { return PlainCopy.Copy(_vertices); } set { _vertices = value == null ? new Vector3[0] : PlainCopy.Copy(value); } }
        public int vertexCount { get { return _vertices.Length; } }
        public UnityEngine.Color[] colors { get { return PlainCopy.Copy(_colors); } set { _colors = value == null ? new Color[0] : PlainCopy.Copy(value); } }

        internal Mesh CopyNamed(string newName)
        {
            Mesh m = new Mesh();
            m.name = newName;
            m._vertices = _vertices;
            m._colors = _colors;
            return m;
        }
    }

    public class MeshFilter : UnityEngine.Component
    {
        private Mesh _mesh;

        public UnityEngine.Mesh sharedMesh { get { return _mesh; } set { _mesh = value; } }

        // As in Unity: the first read gives this filter its own copy of the shared mesh.
        public UnityEngine.Mesh mesh
        {
            get
            {
                if (_mesh == null) return null;
                if (!ReferenceEquals(_mesh.instanceOwner, this))
                {
                    Mesh copy = _mesh.CopyNamed(_mesh.name + " Instance");
                    copy.instanceOwner = this;
                    _mesh = copy;
                }
                return _mesh;
            }
            set { _mesh = value; }
        }
    }

    public class Texture : UnityEngine.Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public UnityEngine.FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : UnityEngine.Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            name = "";
            this.width = width;
            this.height = height;
            _pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            // Coordinates outside the texture are dropped here; Unity clamps or wraps them
            // according to the texture's wrap mode.
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            _pixels[y * width + x] = color;
        }

        /// <summary>
        /// Does nothing here; Unity uploads the changed pixels to the GPU with it.
        /// </summary>
        public void Apply() { }

        // Copies the region from the active render target. Nothing renders, so the pixels read are
        // opaque black.
        public void ReadPixels(UnityEngine.Rect source, int destX, int destY)
        {
            int w = (int)source.width, h = (int)source.height;
            Color black = new Color(0f, 0f, 0f, 1f);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    SetPixel(destX + x, destY + y, black);
        }

        public byte[] EncodeToPNG()
        {
            return PngEncoder.Encode(width, height, _pixels);
        }
    }

    public class RenderTexture : UnityEngine.Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            name = "";
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }
        internal bool released;

        public static UnityEngine.RenderTexture active { get; set; }

        /// <summary>
        /// Always makes a new texture here; Unity hands out pooled textures and reuses released
        /// ones of the same size and format.
        /// </summary>
        public static UnityEngine.RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        /// <summary>
        /// Only marks the texture released here; Unity returns it to the pool for later
        /// GetTemporary calls.
        /// </summary>
        public static void ReleaseTemporary(UnityEngine.RenderTexture temp)
        {
            if (temp != null) temp.released = true;
        }

        public void Release() { released = true; }
    }

    public class Graphics
    {
        // No pixels move; the material's use is recorded, and as in Unity the source becomes its _MainTex. As in
        // Unity, a null material throws.
        public static void Blit(UnityEngine.Texture source, UnityEngine.RenderTexture dest) { }

        public static void Blit(UnityEngine.Texture source, UnityEngine.RenderTexture dest, UnityEngine.Material mat)
        {
            if (mat == null) throw new ArgumentNullException("mat");
            mat.blitCount++;
            mat.mainTexture = source;
        }
    }

    public class Light : UnityEngine.Behaviour
    {
        public UnityEngine.Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public UnityEngine.Texture cookie { get; set; }
        public float intensity { get; set; } = 1f;
    }

    public class LineRenderer : UnityEngine.Renderer
    {
        private Vector3[] _positions = new Vector3[2];

        public int positionCount
        {
            get { return _positions.Length; }
            set
            {
                Vector3[] n = new Vector3[Math.Max(0, value)];
                Array.Copy(_positions, n, Math.Min(n.Length, _positions.Length));
                _positions = n;
            }
        }

        public void SetPosition(int index, UnityEngine.Vector3 position)
        {
            if (index < 0 || index >= _positions.Length) return;
            Vector3[] n = (Vector3[])_positions.Clone();
            n[index] = position;
            _positions = n;
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < _positions.Length ? _positions[index] : default(Vector3);
        }

        public UnityEngine.LineTextureMode textureMode { get; set; }
        public float widthMultiplier { get; set; } = 1f;
    }

    public enum LineTextureMode
    {
        Stretch = 0,
        Tile = 1,
    }

    public class TrailRenderer : UnityEngine.Renderer
    {
        /// <summary>
        /// No trail points are kept here, so nothing is cleared; Unity removes all points of the
        /// trail.
        /// </summary>
        public void Clear() { }
        public float time { get; set; } = 5f;
    }

    public class Sprite : UnityEngine.Object
    {
        /// <summary>
        /// Settable here, unlike Unity, where a sprite's texture is read-only.
        /// </summary>
        public UnityEngine.Texture2D texture { get; set; }
    }
}
