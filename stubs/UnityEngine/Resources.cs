// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (Unity's Resources folder, not available here).
// Load(path) gives, in this order: the prefab the host registered under that path (Host.RegisterPrefab, built
// once as an asset); a data file "<Host.ResourcesFolder>/<path>.<any extension>" as a TextAsset, or a blank
// placeholder of the art type its ending names (.guiskin, .ttf, .png, .wav); for art that
// is not in the tree (audio, textures, fonts, skins, materials...) asked for by type, a blank placeholder of
// that type named by its path; otherwise null. Each path gives the same asset every time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        internal TextAsset(string name, byte[] bytes) { this.name = name; _bytes = bytes; }

        public byte[] bytes { get { return (byte[])_bytes.Clone(); } }
        public string text
        {
            get
            {
                int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> prefabAssets = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            GameObject prefab = Prefab(path);
            if (prefab is not null)
            {
                if (type.IsInstanceOfType(prefab)) return prefab;
                return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
            }
            Object asset;
            if (loaded.TryGetValue(path + "|" + type.FullName, out asset)) return asset;
            asset = LoadFile(path, type) ?? Placeholder(path, type);
            if (asset is not null) loaded[path + "|" + type.FullName] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }

        static GameObject Prefab(string path)
        {
            GameObject go;
            if (prefabAssets.TryGetValue(path, out go) && Object.Alive(go)) return go;
            Func<GameObject> build;
            if (!prefabs.TryGetValue(path, out build)) return null;
            Engine.assetDepth++;
            try { go = build(); }
            catch (Exception e) { Debug.LogException(e); go = null; }
            finally { Engine.assetDepth--; }
            if (go is not null) prefabAssets[path] = go;
            return go;
        }

        static Object LoadFile(string path, Type type)
        {
            if (string.IsNullOrEmpty(Host.ResourcesFolder)) return null;
            string full = Path.Combine(Host.ResourcesFolder, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (string.IsNullOrEmpty(name) || !Directory.Exists(dir)) return null;
            string match = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                string n = Path.GetFileNameWithoutExtension(f);
                if (n == name) { match = f; break; }
                if (match == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) match = f;
            }
            if (match == null) return null;
            Type art;
            if (artFiles.TryGetValue(Path.GetExtension(match).ToLowerInvariant(), out art))
                return type.IsAssignableFrom(art) ? Placeholder(path, art) : null;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset(Path.GetFileNameWithoutExtension(match), File.ReadAllBytes(match));
        }

        // Art files kept in the folder as blank placeholders: their ending tells the asset's type.
        static readonly Dictionary<string, Type> artFiles = new Dictionary<string, Type> {
            { ".guiskin", typeof(GUISkin) }, { ".ttf", typeof(Font) }, { ".png", typeof(Texture2D) }, { ".wav", typeof(AudioClip) } };

        // Missing art asked for by type: a blank one named by its path.
        static Object Placeholder(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset)
                || typeof(Component).IsAssignableFrom(type) || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            Object o;
            if (type == typeof(AudioClip)) o = new AudioClip(path, 1f);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(1, 1);
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { return null; }
            }
            o.name = path;
            return o;
        }

        internal static void Register(string path, Func<GameObject> build) { prefabs[path] = build; prefabAssets.Remove(path); }

        internal static IEnumerable<Object> LoadedAssets() { return loaded.Values; }

        internal static void Reset()
        {
            prefabs.Clear();
            prefabAssets.Clear();
            loaded.Clear();
        }
    }
}
