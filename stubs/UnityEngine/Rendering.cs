// The engine's stand-in (not Unity): cameras, colliders and raycasts, meshes, materials, textures and
// text. Nothing is drawn on screen; a camera rendering into a texture draws its meshes flat (see Render).
// Only the members that src/ uses.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, PVRTC_RGBA4 = 33 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum RenderTextureFormat { ARGB32 = 0 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public sealed class Camera : Behaviour
    {
        Matrix4x4? customProjection;
        Rect _rect = new Rect(0, 0, 1, 1);
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public bool useOcclusionCulling { get; set; } = true;
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public RenderTexture targetTexture { get; set; }

        // Into targetTexture only (screenshots): the active meshes of the culling mask, far to near, as flat
        // triangles of the material's colour times its main texture (with its scale and offset), alpha
        // blended over the background colour. No shaders, lighting, stencils or text.
        public void Render()
        {
            RenderTexture rt = targetTexture;
            if (rt == null) return;
            int w = rt.width, h = rt.height;
            Color[] px = rt.pixels = new Color[w * h];
            // The whole target is filled with backgroundColor whatever clearFlags says, unlike
            // Unity, where Skybox draws the sky and Depth or Nothing keep the earlier contents.
            Array.Fill(px, backgroundColor);
            var drawn = new List<(float depth, MeshRenderer renderer, Mesh mesh)>();
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || (cullingMask & (1 << go.layer)) == 0) continue;
                var r = go.GetComponent<MeshRenderer>(); var f = go.GetComponent<MeshFilter>();
                if (r != null && r.enabled && r.material != null && f != null && f.mesh != null && f.mesh.topology == MeshTopology.Triangles)
                    drawn.Add((WorldToScreenPoint(go.transform.position).z, r, f.mesh));
            }
            drawn.Sort((a, b) => b.depth.CompareTo(a.depth));
            foreach (var (_, r, mesh) in drawn)
            {
                Vector3[] v = mesh.vertices; Vector2[] uv = mesh.uv; int[] tri = mesh.triangles;
                var sp = new Vector3[v.Length];
                for (int i = 0; i < v.Length; i++) sp[i] = WorldToScreenPoint(r.transform.TransformPoint(v[i]));
                Material m = r.material;
                Texture tex = m.mainTexture;
                Vector2 scale = m.GetTextureScale("_MainTex"), offset = m.GetTextureOffset("_MainTex");
                Color tint = m.color;
                if (tint.a <= 0) continue;
                for (int t = 0; t + 2 < tri.Length; t += 3)
                {
                    int i0 = tri[t], i1 = tri[t + 1], i2 = tri[t + 2];
                    Vector3 a = sp[i0], b = sp[i1], c = sp[i2];
                    float area = (b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y);
                    if (Math.Abs(area) < 1e-6f) continue;
                    int y0 = Math.Max(0, (int)Math.Floor(Math.Min(a.y, Math.Min(b.y, c.y)))), y1 = Math.Min(h - 1, (int)Math.Ceiling(Math.Max(a.y, Math.Max(b.y, c.y))));
                    for (int y = y0; y <= y1; y++)
                    {
                        float py0 = y + 0.5f, xa = float.MaxValue, xb = float.MinValue;
                        foreach (var (p, q) in new[] { (a, b), (b, c), (c, a) })   // the row's span inside the triangle
                            if ((p.y <= py0) != (q.y <= py0)) { float xi = p.x + (py0 - p.y) * (q.x - p.x) / (q.y - p.y); xa = Math.Min(xa, xi); xb = Math.Max(xb, xi); }
                        for (int x = Math.Max(0, (int)Math.Ceiling(xa - 0.5f)); x <= Math.Min(w - 1, (int)Math.Floor(xb - 0.5f)); x++)
                        {
                            float px0 = x + 0.5f;
                            float l1 = ((px0 - a.x) * (c.y - a.y) - (c.x - a.x) * (py0 - a.y)) / area;
                            float l2 = ((b.x - a.x) * (py0 - a.y) - (px0 - a.x) * (b.y - a.y)) / area;
                            float l0 = 1 - l1 - l2;
                            Color col = tint;
                            if (tex != null && uv.Length == v.Length)
                            {
                                Vector2 tc = uv[i0] * l0 + uv[i1] * l1 + uv[i2] * l2;
                                Color tx = tex.Sample(tc.x * scale.x + offset.x, tc.y * scale.y + offset.y);
                                col = new Color(col.r * tx.r, col.g * tx.g, col.b * tx.b, col.a * tx.a);
                            }
                            if (col.a <= 0) continue;
                            Color d = px[y * w + x];
                            float k = Math.Min(col.a, 1);
                            px[y * w + x] = new Color(d.r + (col.r - d.r) * k, d.g + (col.g - d.g) * k, d.b + (col.b - d.b) * k, d.a + (1 - d.a) * k);
                        }
                    }
                }
            }
        }

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.tag == "MainCamera" && !go.destroyed && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        int TargetW => targetTexture != null ? targetTexture.width : Screen.width;
        int TargetH => targetTexture != null ? targetTexture.height : Screen.height;
        public Rect rect
        {
            get => _rect;
            set => _rect = new Rect(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y), Mathf.Clamp(value.width, 0, 1 - Mathf.Clamp01(value.x)), Mathf.Clamp(value.height, 0, 1 - Mathf.Clamp01(value.y)));
        }
        public Rect pixelRect
        {
            get => new Rect(_rect.x * TargetW, _rect.y * TargetH, _rect.width * TargetW, _rect.height * TargetH);
            set => rect = new Rect(value.x / TargetW, value.y / TargetH, value.width / TargetW, value.height / TargetH);
        }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect { get { Rect p = pixelRect; return p.height > 0 ? p.width / p.height : 1; } }

        // OpenGL-style projection, as Unity reports it; camera space looks down -z.
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (customProjection.HasValue) return customProjection.Value;
                var m = new Matrix4x4();
                float n = nearClipPlane, f = farClipPlane;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    m[0, 0] = 1 / w; m[1, 1] = 1 / h; m[2, 2] = -2 / (f - n); m[2, 3] = -(f + n) / (f - n); m[3, 3] = 1;
                }
                else
                {
                    float t = 1 / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
                    m[0, 0] = t / aspect; m[1, 1] = t; m[2, 2] = -(f + n) / (f - n); m[2, 3] = -2 * f * n / (f - n); m[3, 2] = -1;
                }
                return m;
            }
            set => customProjection = value;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = transform.rotation.inverse * (p - transform.position);
            Matrix4x4 m = projectionMatrix;
            float[] v = { d.x, d.y, -d.z, 1 }, c = new float[4];
            for (int i = 0; i < 4; i++) c[i] = m[i, 0] * v[0] + m[i, 1] * v[1] + m[i, 2] * v[2] + m[i, 3] * v[3];
            float w = Math.Abs(c[3]) < 1e-8f ? 1e-8f : c[3];
            return new Vector3(c[0] / w * 0.5f + 0.5f, c[1] / w * 0.5f + 0.5f, d.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            // Unproject the near and far ends of the clip-space line, then take the point at distance v.z.
            var inv = projectionMatrix.Inverse();
            float nx = v.x * 2 - 1, ny = v.y * 2 - 1;
            Vector3 a = Unproject(inv, nx, ny, -1), b = Unproject(inv, nx, ny, 1);
            float t = Math.Abs(b.z - a.z) < 1e-8f ? 0 : (-v.z - a.z) / (b.z - a.z);
            Vector3 cam = a + (b - a) * t;
            return transform.position + transform.rotation * new Vector3(cam.x, cam.y, -cam.z);
        }
        static Vector3 Unproject(Matrix4x4 inv, float x, float y, float z)
        {
            float[] c = { x, y, z, 1 }, r = new float[4];
            for (int i = 0; i < 4; i++) r[i] = inv[i, 0] * c[0] + inv[i, 1] * c[1] + inv[i, 2] * c[2] + inv[i, 3] * c[3];
            return new Vector3(r[0] / r[3], r[1] / r[3], r[2] / r[3]);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect p = pixelRect;
            return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z);
        }
        Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 v = ScreenToViewportPoint(s);
            Vector3 a = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), b = ViewportToWorldPoint(new Vector3(v.x, v.y, farClipPlane));
            return new Ray(a, b - a);
        }
    }

    public sealed class AudioListener : Behaviour { }
    public sealed class Canvas : Behaviour { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal virtual Bounds LocalBounds => new Bounds();
        // World-aligned box around the local bounds, through the transform.
        public Bounds bounds => Engine.WorldBounds(transform, LocalBounds);
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override Bounds LocalBounds => new Bounds(center, size);
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds();
    }

    public static class Physics
    {
        // Nearest enabled collider, on an active object in the layer mask, whose world bounds the ray crosses.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                {
                    if (!(c is Collider col) || !col.enabled || col.destroyed) continue;
                    // Only the axis-aligned world box is tested, unlike Unity, which tests the
                    // collider's own shape: a rotated box's true faces, or a mesh's triangles.
                    if (!col.bounds.IntersectRay(ray, out float d) || d > maxDistance || d >= best) continue;
                    best = d;
                    Vector3 p = ray.GetPoint(d);
                    Bounds lb = col.LocalBounds;
                    Vector3 l = col.transform.InverseTransformPoint(p) - lb.min, s = lb.size;
                    // textureCoord is the hit's fraction across the local bounds in x and y for
                    // every collider, unlike Unity, which reads the mesh's UV at the hit and gives
                    // it only for a MeshCollider.
                    hitInfo = new RaycastHit { collider = col, point = p, distance = d, textureCoord = new Vector2(s.x > 0 ? l.x / s.x : 0, s.y > 0 ? l.y / s.y : 0) };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        // As in Unity: the first read of material gives this renderer its own copy of the one assigned.
        Material assigned, own;
        public Material material { get => own ?? ((object)assigned == null ? null : own = new Material(assigned)); set { assigned = value; own = null; } }
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; } = Rendering.ReflectionProbeUsage.BlendProbes;
        public bool useLightProbes { get; set; } = true;
        /// <summary>
        /// Only enabled and active are checked, unlike Unity, where isVisible means some camera
        /// currently renders the object.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds
        {
            get
            {
                var mf = GetComponent<MeshFilter>();
                return mf != null && mf.sharedMeshOrNull != null ? Engine.WorldBounds(transform, mf.sharedMeshOrNull.bounds) : new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        internal Mesh sharedMeshOrNull;
        /// <summary>
        /// The shared mesh itself is returned, unlike Unity, whose mesh getter first gives the
        /// filter its own copy, so edits here change every filter sharing it.
        /// </summary>
        public Mesh mesh { get => sharedMeshOrNull ?? (sharedMeshOrNull = new Mesh()); set => sharedMeshOrNull = value; }
    }

    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set { _vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); RecalculateBounds(); } }
        /// <summary>
        /// These arrays are stored and returned as given, unlike Unity, which copies them on get
        /// and set, so changing a read array changes this mesh.
        /// </summary>
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public int[] triangles { get; set; } = new int[0];
        internal MeshTopology topology;
        public Bounds bounds { get; set; }
        public void Clear()
        {
            _vertices = new Vector3[0]; uv = uv2 = new Vector2[0]; colors = new Color[0];
            normals = new Vector3[0]; tangents = new Vector4[0]; triangles = new int[0]; bounds = new Bounds();
        }
        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(_vertices[0], Vector3.zero);
            foreach (var v in _vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) { triangles = indices; this.topology = topology; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        internal Material() { }
        public Material(Material source) { name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
        T Get<T>(string key, T def) => props.TryGetValue(key, out var v) && v is T t ? t : def;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetTexture(string name, Texture value) => props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetTextureScale(string name, Vector2 value) => props[name + "_ST.scale"] = value;
        public Vector2 GetTextureScale(string name) => Get(name + "_ST.scale", Vector2.one);
        public void SetTextureOffset(string name, Vector2 value) => props[name + "_ST.offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_ST.offset", Vector2.zero);
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public TextureWrapMode wrapMode { get; set; }
        // The colour at (u, v), wrapped into 0..1, for Camera.Render.
        internal virtual Color Sample(float u, float v) => Color.clear;
        internal static float Wrap(float t) => t - (float)Math.Floor(t);
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        readonly TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
            pixels = new Color[Math.Max(0, width * height)];
        }

        // Decodes PNG/JPG data (replacing size and pixels); row 0 is the bottom row, as in Unity.
        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            width = img.Width; height = img.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int s = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
                }
            return true;
        }
        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    int d = ((height - 1 - y) * width + x) * 4;
                    data[d] = c.r; data[d + 1] = c.g; data[d + 2] = c.b; data[d + 3] = format == TextureFormat.RGB24 ? (byte)255 : c.a;
                }
            using var ms = new MemoryStream();
            new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void SetPixels(Color[] colors) { if (colors != null && colors.Length == pixels.Length) pixels = (Color[])colors.Clone(); }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int miplevel) => GetPixels();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }
        internal override Color Sample(float u, float v) => GetPixel((int)(Wrap(u) * width), (int)(Wrap(v) * height));
        Color GetPixel(int x, int y) => width == 0 || height == 0 ? Color.clear : pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x = (int)Math.Floor(fx), y = (int)Math.Floor(fy);
            float tx = fx - x, ty = fy - y;
            return Color.Lerp(Color.Lerp(GetPixel(x, y), GetPixel(x + 1, y), tx), Color.Lerp(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx), ty);
        }
        // Reads from RenderTexture.active: what a camera rendered into it, else clear.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int x = destX + i, y = destY + j, sx = (int)source.x + i, sy = (int)source.y + j;
                    if (x >= 0 && y >= 0 && x < width && y < height)
                        pixels[y * width + x] = rt?.pixels != null && sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height ? rt.pixels[sy * rt.width + sx] : Color.clear;
                }
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.LoadImage(data);
    }

    public sealed class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored and there is no depth buffer, so Render orders whole
        /// meshes by their object's distance, unlike Unity with a nonzero depth, which tests depth
        /// per pixel.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        public static RenderTexture active { get; set; }
        internal Color[] pixels;
        public void Release() { }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    // The stand-in camera device sees Engine.CameraPicture, a still picture; with none there is no camera
    // on this host and it never plays.
    public sealed class WebCamTexture : Texture
    {
        readonly Texture2D picture = Engine.CameraPicture;
        bool playing;
        /// <summary>
        /// The picture's size is reported at once, unlike Unity, which reports 16 by 16 until the
        /// device delivers its first frame.
        /// </summary>
        public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS) { width = picture?.width ?? 16; height = picture?.height ?? 16; }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) : this(requestedWidth, requestedHeight, requestedFPS) { }
        public static WebCamDevice[] devices => Engine.CameraPicture == null ? new WebCamDevice[0] : new[] { new WebCamDevice { name = "stand-in camera" } };
        public bool isPlaying => playing;
        /// <summary>
        /// True on every frame while playing, unlike Unity, where it is true only on frames that
        /// bring a new camera image.
        /// </summary>
        public bool didUpdateThisFrame => playing;
        public int videoRotationAngle => 0;
        public void Play() { playing = picture != null; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
        public Color[] GetPixels() => picture?.GetPixels() ?? new Color[width * height];
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => picture?.GetPixels(x, y, blockWidth, blockHeight) ?? new Color[blockWidth * blockHeight];
        internal override Color Sample(float u, float v) => picture?.Sample(u, v) ?? Color.clear;
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public bool richText { get; set; } = true;
        public TextAnchor anchor { get; set; }
        public TextAlignment alignment { get; set; }
        public float characterSize { get; set; } = 1;
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
        public FontStyle fontStyle { get; set; }
        public float lineSpacing { get; set; } = 1;
        public Font font { get; set; }
        public float offsetZ { get; set; }
    }

    public sealed class Font : Object { }

    public sealed class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}
