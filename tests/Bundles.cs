// Test helper: asset bundles made at run time in the stand-in's format (a zip archive, one entry
// per asset "<asset>.<ext>", the first entry being mainAsset; see stubs/UnityEngine/Assets.cs).
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Tests
{
    public static class Bundles
    {
        /// <summary>A bundle holding the assets (name with extension, content), in order.</summary>
        public static byte[] Zip(params (string asset, byte[] data)[] assets)
        {
            MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (var a in assets)
                    using (Stream s = zip.CreateEntry(a.asset).Open()) s.Write(a.data, 0, a.data.Length);
            return ms.ToArray();
        }

        /// <summary>Writes a plain bundle of text assets (e.g. "Clip.anim" holding its length in seconds, or "").</summary>
        public static string Plain(string path, params (string asset, string text)[] assets)
        {
            File.WriteAllBytes(path, Zip(assets.Select(a => (a.asset, Encoding.UTF8.GetBytes(a.text))).ToArray()));
            return path;
        }

        /// <summary>
        /// Writes a dress bundle as CreateCloth reads it: the outer bundle's TextAsset named after the
        /// file holds ByteEncryption.EncryptString of an inner bundle whose mainAsset is the prefab text.
        /// </summary>
        public static string Cloth(string path, string prefab)
        {
            string name = Path.GetFileName(path).Split('.')[0];
            byte[] inner = Zip((name + ".prefab", Encoding.UTF8.GetBytes(prefab)));
            File.WriteAllBytes(path, Zip((name + ".bytes", ByteEncryption.EncryptString(inner))));
            return path;
        }
    }
}
