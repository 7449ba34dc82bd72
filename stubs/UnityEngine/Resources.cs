// Stands in for Unity's engine: Resources, holding the prefabs the host registers and reading the
// files under Engine.ResourcesFolder (text as TextAsset, sound as silent AudioClip).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, bom, data.Length - bom);
            }
        }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static readonly List<KeyValuePair<string, GameObject>> prefabs = new List<KeyValuePair<string, GameObject>>();
        static readonly Dictionary<string, Object> files = new Dictionary<string, Object>();
        internal static void Reset() { prefabs.Clear(); files.Clear(); }

        /// <summary>The prefabs registered under the folder, then its files by ordinal name.</summary>
        public static Object[] LoadAll(string path)
        {
            path = path.Trim('/');
            var list = new List<Object>();
            foreach (var p in prefabs) if (p.Key == path && !p.Value.destroyed) list.Add(p.Value);
            string dir = Path.Combine(Engine.ResourcesFolder, path);
            if (Directory.Exists(dir))
                foreach (string f in Sorted(Directory.GetFiles(dir)))
                {
                    Object o = File(f);
                    if (o != null) list.Add(o);
                }
            return list.ToArray();
        }
        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            path = path.Trim('/');
            int cut = path.LastIndexOf('/');
            string folder = cut < 0 ? "" : path.Substring(0, cut), name = path.Substring(cut + 1);
            foreach (var p in prefabs)
                if (p.Key == folder && p.Value.name == name && !p.Value.destroyed && type.IsInstanceOfType(p.Value)) return (T)(Object)p.Value;
            string dir = Path.Combine(Engine.ResourcesFolder, folder);
            if (Directory.Exists(dir))
                foreach (string f in Sorted(Directory.GetFiles(dir)))
                    if (Path.GetFileNameWithoutExtension(f) == name)
                    {
                        Object o = File(f);
                        if (o != null && type.IsInstanceOfType(o)) return (T)o;
                    }
            return null;
        }

        static string[] Sorted(string[] paths)
        {
            Array.Sort(paths, (a, b) => string.CompareOrdinal(Path.GetFileName(a), Path.GetFileName(b)));
            return paths;
        }

        /// <summary>The asset for a file, the same object each time; null for a kind Unity would not load here.</summary>
        static Object File(string file)
        {
            if (files.TryGetValue(file, out Object o)) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            // Only .txt, .xml and .wav files become assets in this stub; any other file gives
            // null. Unity also loads .json, .csv, .bytes and other text types as TextAsset, and
            // .mp3 or .ogg as AudioClip.
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt": case ".xml":
                    o = new TextAsset(System.IO.File.ReadAllBytes(file)) { name = name };
                    break;
                case ".wav":
                    o = new AudioClip { name = name, length = WavLength(System.IO.File.ReadAllBytes(file)) };
                    break;
                default:
                    return null;
            }
            return files[file] = o;
        }

        /// <summary>Data chunk size / byte rate of a RIFF WAVE file; 0 if unreadable.</summary>
        static float WavLength(byte[] b)
        {
            int byteRate = 0;
            for (int i = 12; i + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (id == "fmt " && i + 20 <= b.Length) byteRate = BitConverter.ToInt32(b, i + 16);
                if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
                if (size < 0) break;
                i += 8 + size + (size & 1);
            }
            return 0f;
        }
    }
}
