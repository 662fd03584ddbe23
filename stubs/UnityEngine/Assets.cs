// Stand-in for the Unity engine (UnityEngine.dll): Resources, TextAsset, WWW and AssetBundle.
// Resources.Load reads the repository's Resources/ folder (a file named like the path, any
// extension). WWW reads local files only (a path or a file:// URL). An asset bundle here is a plain
// format of the stand-in's own: a zip archive with one entry per asset, "<asset>.<ext>"; the first
// entry is mainAsset.
//
// Asset files by extension: .bytes/.txt/.json TextAsset; .anim AnimationClip and .wav/.ogg/.mp3
// AudioClip (optional text: the length in seconds, else 1); .png/.jpg Texture2D (a blank file is a
// blank texture); .prefab GameObject, one object a line, two spaces of indent a level, the name
// first, then any of: tag=T skinned=VERTEXCOUNT.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public byte[] bytes { get { return (byte[])data.Clone(); } }
    }

    internal static class AssetFile
    {
        static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type>
        {
            { ".bytes", typeof(TextAsset) }, { ".txt", typeof(TextAsset) }, { ".json", typeof(TextAsset) },
            { ".anim", typeof(AnimationClip) }, { ".wav", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) }, { ".mp3", typeof(AudioClip) },
            { ".png", typeof(Texture2D) }, { ".jpg", typeof(Texture2D) }, { ".prefab", typeof(GameObject) },
        };
        internal static bool Fits(string fileName, Type wanted)
        {
            Type t;
            return kinds.TryGetValue(Path.GetExtension(fileName).ToLowerInvariant(), out t) && (wanted == null || wanted.IsAssignableFrom(t));
        }
        internal static Object Read(string fileName, byte[] data)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            Type t = kinds[Path.GetExtension(fileName).ToLowerInvariant()];
            Object asset;
            if (t == typeof(TextAsset)) asset = new TextAsset { data = data };
            else if (t == typeof(AnimationClip)) asset = new AnimationClip { length = Length(data) };
            else if (t == typeof(AudioClip)) asset = new AudioClip { length = Length(data) };
            else if (t == typeof(Texture2D))
            {
                Texture2D tex = new Texture2D(2, 2);
                if (data.Length > 0 && !tex.LoadImage(data)) throw new InvalidDataException("not an image: " + fileName);
                asset = tex;
            }
            else asset = Prefab(name, Encoding.UTF8.GetString(data));
            asset.name = name;
            return asset;
        }
        static float Length(byte[] data)
        {
            float f;
            return float.TryParse(Encoding.UTF8.GetString(data).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 1f;
        }
        /// <summary>A prefab lives outside every level: it is kept on load and inactive, so no script runs on it.</summary>
        static GameObject Prefab(string name, string text)
        {
            var lines = text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Trim().Length > 0).ToList();
            if (lines.Count == 0) lines.Add(name);
            var stack = new List<GameObject>();
            GameObject root = null;
            foreach (string line in lines)
            {
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] parts = line.Trim().Split(' ');
                GameObject g = new GameObject(parts[0]);
                if (root == null) { root = g; root.keepOnLoad = true; Engine.Unlist(root); }
                else { Engine.Unlist(g); g.transform.parent = stack[Math.Min(depth, stack.Count) - 1].transform; }
                if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(g);
                foreach (string p in parts.Skip(1))
                {
                    string[] kv = p.Split('=');
                    string v = kv.Length > 1 ? kv[1] : "";
                    switch (kv[0])
                    {
                        case "tag": g.tag = v; break;
                        case "skinned":
                            int n = int.Parse(v);
                            Mesh mesh = new Mesh { name = g.name, vertices = new Vector3[n], normals = Enumerable.Repeat(Vector3.up, n).ToArray() };
                            g.AddComponentInternal(new SkinnedMeshRenderer { sharedMesh = mesh });
                            break;
                    }
                }
            }
            return root;
        }
    }

    public sealed class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static void Reset() { loaded.Clear(); }

        static string Root()
        {
            if (Engine.ResourcesPath != null) return Engine.ResourcesPath;
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Engine.ResourcesPath = Path.Combine(d.FullName, "Resources");
            return Engine.ResourcesPath = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
        }
        public static Object Load(string path) { return Load(path, null); }
        /// <summary>Null when no asset of that type is at the path, as in Unity. The same asset object each time.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset) return asset;
            string dir = Path.Combine(Root(), Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && AssetFile.Fits(f, systemTypeInstance));
            if (file == null) return null;
            return loaded[key] = AssetFile.Read(file, File.ReadAllBytes(file));
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
    }

    public sealed class AssetBundle : Object
    {
        readonly List<KeyValuePair<string, byte[]>> entries = new List<KeyValuePair<string, byte[]>>();
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        bool unloaded;

        internal AssetBundle(byte[] data)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                foreach (ZipArchiveEntry e in zip.Entries)
                    using (Stream s = e.Open()) { MemoryStream ms = new MemoryStream(); s.CopyTo(ms); entries.Add(new KeyValuePair<string, byte[]>(e.FullName, ms.ToArray())); }
        }
        public Object mainAsset { get { return entries.Count == 0 ? null : Get(entries[0].Key); } }
        public Object Load(string name, Type type)
        {
            string entry = entries.Select(e => e.Key).FirstOrDefault(k => Path.GetFileNameWithoutExtension(k) == name && AssetFile.Fits(k, type));
            return entry == null ? null : Get(entry);
        }
        Object Get(string entry)
        {
            if (unloaded) throw new InvalidOperationException("The asset bundle has been unloaded.");
            Object o;
            if (!loaded.TryGetValue(entry, out o)) loaded[entry] = o = AssetFile.Read(entry, entries.First(e => e.Key == entry).Value);
            return o;
        }
        /// <summary>Frees the bundle; assets already loaded stay usable (false) or go (true).</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (unloadAllLoadedObjects) foreach (Object o in loaded.Values) o.destroyed = true;
        }
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            return new AssetBundleCreateRequest(new AssetBundle(binary));
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; }
        internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; done = true; }
    }

    /// <summary>Reads a local file; there is no network, so any other URL fails with an error.</summary>
    public sealed class WWW : IDisposable
    {
        readonly byte[] data;
        AssetBundle bundle;
        public string url { get; }
        public string error { get; }
        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (url.Contains("://") && !url.StartsWith("file://")) error = "Could not resolve host: no network";
            else if (!File.Exists(path)) error = "Couldn't open file " + path;
            else data = File.ReadAllBytes(path);
        }
        public byte[] bytes { get { return data ?? new byte[0]; } }
        /// <summary>The stand-in holds no native buffers: nothing to release.</summary>
        public void Dispose() { }
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && data != null)
                {
                    try { bundle = new AssetBundle(data); }
                    catch (InvalidDataException) { Debug.Log("The asset bundle '" + url + "' can't be loaded because it was not built with the right version or build target."); }
                }
                return bundle;
            }
        }
    }
}
