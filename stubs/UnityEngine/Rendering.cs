// Stand-in for the Unity engine (art, rendering, camera, physics, animation, audio, canvas, IMGUI); not
// Unity's code. Nothing is drawn: art keeps its sizes and values, calls are recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color32[] m_pixels;
        Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { Resize(width, height); }

        void Resize(int w, int h) { width = Math.Max(0, w); height = Math.Max(0, h); m_pixels = null; }
        Color32[] Pixels { get { return m_pixels ?? (m_pixels = new Color32[width * height]); } }
        public Color GetPixel(int x, int y) { return width * height == 0 ? default(Color) : Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color; }

        /// <summary>Takes the size from a PNG or JPEG header; other data gives Unity's 8x8 error texture and false.</summary>
        public bool LoadImage(byte[] data)
        {
            var size = ImageSize(data);
            if (size == null) { Resize(8, 8); return false; }
            // Unlike Unity, which decodes the image into the texture's pixels, this reads only the
            // width and height; Resize drops the pixel array, so every pixel afterwards reads as
            // zero.
            Resize(size.Value.w, size.Value.h);
            return true;
        }

        static (int w, int h)? ImageSize(byte[] d)
        {
            if (d == null) return null;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G') return (BigEndian(d, 16, 4), BigEndian(d, 20, 4));
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return null;
            for (int i = 2; i + 9 < d.Length;)
            {
                if (d[i] != 0xFF) return null;
                byte m = d[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) return (BigEndian(d, i + 7, 2), BigEndian(d, i + 5, 2));
                if (m == 0xD9 || m == 0xDA) return null;
                i += 2 + BigEndian(d, i + 2, 2);
            }
            return null;
        }
        static int BigEndian(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = v << 8 | d[at + i]; return v; }

        /// <summary>A PNG of the texture's pixels (RGBA, bottom row last as Unity stores them).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            var row = new byte[1 + 4 * width];
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        var c = m_pixels == null ? default : m_pixels[y * width + x];
                        row[1 + 4 * x] = c.r; row[2 + 4 * x] = c.g; row[3 + 4 * x] = c.b; row[4 + 4 * x] = c.a;
                    }
                    z.Write(row);
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            Chunk(png, "IHDR", Be(width).Concat(Be(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte[] Be(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(Be(data.Length)); s.Write(body); s.Write(Be((int)Crc(body)));
        }
        static uint Crc(byte[] b)
        {
            uint c = 0xFFFFFFFF;
            foreach (var x in b) { c ^= x; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
            return ~c;
        }

        /// <summary>A valid baseline JPEG of the texture's size, plain grey (each block codes as DC 0, end of block).</summary>
        public byte[] EncodeToJPG()
        {
            int blocks = ((width + 7) / 8) * ((height + 7) / 8);
            var s = new MemoryStream();
            s.Write(new byte[] { 0xFF, 0xD8 });
            s.Write(new byte[] { 0xFF, 0xDB, 0, 67, 0 }); s.Write(Enumerable.Repeat((byte)1, 64).ToArray());
            s.Write(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0 });
            foreach (byte table in new byte[] { 0x00, 0x10 })
            {
                s.Write(new byte[] { 0xFF, 0xC4, 0, 20, table, 1 }); s.Write(new byte[15]); s.WriteByte(0);
            }
            s.Write(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0, 0, 63, 0 });
            var scan = new byte[(blocks * 2 + 7) / 8];
            int pad = scan.Length * 8 - blocks * 2;
            if (pad > 0) scan[scan.Length - 1] = (byte)((1 << pad) - 1);
            s.Write(scan);
            s.Write(new byte[] { 0xFF, 0xD9 });
            return s.ToArray();
        }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture ? texture.name : "" };
        }
    }

    public class Material : Object
    {
        internal Material() { }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    public class Renderer : Component
    {
        Material m_material;
        public Material material { get { return m_material ?? (m_material = new Material()); } }
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// These are fixed at the values a new Unity camera starts with, and this stub has no
        /// fieldOfView or nearClipPlane property that could change them.
        /// </summary>
        const float FieldOfView = 60f, NearClipPlane = 0.3f;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        /// <summary>A perspective ray from the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2f * pos.x / Screen.width - 1f) * tan * aspect, (2f * pos.y / Screen.height - 1f) * tan, 1f);
            var dir = transform.rotation * local;
            return new Ray(transform.position + dir * NearClipPlane, dir);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class CharacterController : Collider
    {
        float m_floor = float.NaN, m_left = float.NaN;
        /// <summary>No colliders: the motion is added to the position, and the floor is the height at which the character was placed.</summary>
        public void Move(Vector3 motion)
        {
            var p = transform.position;
            if (p.y != m_left) m_floor = p.y;
            p += motion;
            p.y = m_left = Mathf.Max(p.y, m_floor);
            transform.position = p;
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Play here returns true for any name; Unity's Animation.Play returns false when the
        /// component has no clip of that name.
        /// </summary>
        string m_playing;
        /// <summary>Records the clip that plays.</summary>
        public bool Play(string animation) { m_playing = animation; return true; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { m_bools[name] = value; }
        public bool GetBool(string name) { return m_bools.TryGetValue(name, out var v) && v; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// This plays nothing, unlike Unity, where Play starts the source's clip.
        /// </summary>
        public void Play() { }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour { }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    /// <summary>OnGUI drawing: nothing is drawn and no IMGUI button is ever pressed.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}
