// Stand-in for the Unity engine (UnityEngine.dll): cameras, renderers, materials, meshes,
// textures, colliders and rays. Nothing is drawn: a camera only maps screen points to rays, and
// textures are plain pixel arrays (PNG/JPG decoding and PNG encoding by StbImageSharp and
// StbImageWriteSharp).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>The enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        float Focal { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360); } }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, Focal);
            return new Ray(transform.position, transform.rotation * local);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (local.z == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            float f = Focal / local.z;
            return new Vector3(Screen.width / 2f + local.x * f, Screen.height / 2f + local.y * f, local.z);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material() { name = "Default-Diffuse"; }
        public Material(Material source) { name = source.name; properties = new Dictionary<string, object>(source.properties); }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { properties["_MainTex"] = value; } }
        public Texture GetTexture(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Texture)v : null; }
        public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
        public float GetFloat(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (float)v : 0f; }
        public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
        public Color GetColor(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Color)v : new Color(0, 0, 0, 0); }
    }

    public class Renderer : Component
    {
        Material[] shared = { new Material() };
        bool instanced;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; instanced = false; } }
        public Material[] sharedMaterials { get { return shared.ToArray(); } set { shared = value.ToArray(); instanced = false; } }
        /// <summary>The renderer's own copy of its materials, made on first use as in Unity.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced) { shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray(); instanced = true; }
                return shared.ToArray();
            }
            set { shared = value.ToArray(); instanced = true; }
        }
        public Material material { get { return materials.FirstOrDefault(); } set { materials = new[] { value }; } }
        internal override void OnCloned() { if (instanced) { instanced = false; shared = shared.ToArray(); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }
    public sealed class MeshFilter : Component { }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        /// <summary>
        /// triangles is a plain field, so callers share one array with the mesh, unlike Unity,
        /// whose triangles property hands out and takes in copies.
        /// </summary>
        public int[] triangles = new int[0];
        /// <summary>Copies in and out, as Unity's mesh arrays.</summary>
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
        public int vertexCount { get { return verts.Length; } }
        /// <summary>Area-weighted face normals of the triangles; a vertex on no triangle gets zero.</summary>
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
                n[a] = n[a] + face; n[b] = n[b] + face; n[c] = n[c] + face;
            }
            norms = n.Select(v => v.normalized).ToArray();
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public enum TextureFormat { ARGB32 = 5 }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        /// <summary>
        /// The format and mipmap arguments are ignored in this stub, while Unity builds the texture
        /// in the given format and with a mip chain when mipmap is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
        void Resize(int w, int h) { width = w; height = h; pixels = Enumerable.Repeat(new Color(1, 1, 1, 1), w * h).ToArray(); }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        /// <summary>
        /// Apply does nothing here, while in Unity it uploads the SetPixel changes to the GPU, and
        /// until then rendering does not show them.
        /// </summary>
        public void Apply() { }
        /// <summary>Reads a rect of the screen (origin bottom left) into the texture at destX, destY.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Screen.Pixel((int)source.x + x, (int)source.y + y));
        }
        /// <summary>Decodes PNG or JPG; rows go bottom-up, as in Unity.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null) return false;
            Resize(img.Width, img.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
                }
            return true;
        }
        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    int i = ((height - 1 - y) * width + x) * 4;
                    data[i] = Byte(c.r); data[i + 1] = Byte(c.g); data[i + 2] = Byte(c.b); data[i + 3] = Byte(c.a);
                }
            using (MemoryStream ms = new MemoryStream())
            {
                new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
        static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp(f, 0, 1) * 255); }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
    }
    /// <summary>Hit as the box around its (scaled) centre, ignoring rotation.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override bool Hit(Ray ray, out float distance)
        {
            // The box is centred on the transform's position with no center offset, unlike Unity's
            // BoxCollider, whose center property moves it.
            Vector3 c = transform.position, half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - Math.Abs(half.x), c.y - Math.Abs(half.y), c.z - Math.Abs(half.z) }, hi = { c.x + Math.Abs(half.x), c.y + Math.Abs(half.y), c.z + Math.Abs(half.z) };
            // tmin starts at 0, so a ray whose origin lies inside the box hits it at distance 0,
            // whereas Unity's raycasts do not detect a collider that the ray starts inside.
            float tmin = 0, tmax = float.PositiveInfinity;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }
    public sealed class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object on the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float best = distance;
            bool found = false;
            foreach (GameObject g in Engine.AllObjects().Where(g => g.activeInHierarchy))
                foreach (Collider c in g.GetComponents<Collider>())
                {
                    float d;
                    if (c.enabled && c.Hit(ray, out d) && d <= best)
                    {
                        best = d; found = true;
                        hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                    }
                }
            return found;
        }
    }
}
