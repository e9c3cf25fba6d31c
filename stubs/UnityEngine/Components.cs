// Stand-in for the Unity engine (the host, not rebuilt): cameras, colliders, renderers and images.
// Nothing is drawn; each member does the geometry or data work that src/ relies on.
using System;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>The enabled, active camera tagged MainCamera.</summary>
        public static Camera main => GameObject.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        Vector3 Local(float viewportX, float viewportY)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            return new Vector3((viewportX * 2 - 1) * tan * aspect, (viewportY * 2 - 1) * tan, 1);
        }

        /// <summary>The point at that screen position, z world units in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + transform.rotation * (Local(p.x / Screen.width, p.y / Screen.height) * p.z);

        /// <summary>A ray from the near plane through that viewport position.</summary>
        public Ray ViewportPointToRay(Vector3 p)
        {
            var local = Local(p.x, p.y);
            return new Ray(transform.position + transform.rotation * (local * nearClipPlane), transform.rotation * local);
        }
    }

    public class Canvas : Behaviour { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Collider2D : Behaviour
    {
        protected virtual Vector2 Size => new Vector2(0, 0);

        /// <summary>The world box around the collider's rectangle, placed through its transform.</summary>
        public Bounds bounds
        {
            get
            {
                float hx = Size.x / 2, hy = Size.y / 2;
                var corners = new[] { new Vector3(-hx, -hy, 0), new Vector3(hx, -hy, 0), new Vector3(-hx, hy, 0), new Vector3(hx, hy, 0) }
                    .Select(c => transform.TransformPoint(c)).ToArray();
                var min = new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), corners.Min(c => c.z));
                var max = new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), corners.Max(c => c.z));
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        protected override Vector2 Size => size;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect };
    }

    public class Texture2D : Object
    {
        byte[] rgba;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            rgba = new byte[width * height * 4];
        }

        /// <summary>Decodes a PNG and takes its size; false when the data is no PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            Png png;
            try { png = Png.Open(data); }
            catch (Exception) { return false; }
            width = png.Width;
            height = png.Height;
            rgba = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = png.GetPixel(x, y);
                    int i = (y * width + x) * 4;
                    rgba[i] = p.R; rgba[i + 1] = p.G; rgba[i + 2] = p.B; rgba[i + 3] = p.A;
                }
            return true;
        }

        /// <summary>Uploads to the GPU in Unity; here the pixels are already where they are read.</summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    builder.SetPixel(new Pixel(rgba[i], rgba[i + 1], rgba[i + 2], rgba[i + 3], false), x, y);
                }
            return builder.Save();
        }
    }

    public static class ScreenCapture
    {
        /// <summary>The renderer is not rebuilt: the capture is a blank texture of the screen's size.</summary>
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height);
    }
}
