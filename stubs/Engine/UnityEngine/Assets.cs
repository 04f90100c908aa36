// Stand-ins for UnityEngine's assets: TextAsset, ScriptableObject, Resources, AssetBundle and
// AssetBundleRequest. An asset bundle "a/b.assetbundle" is the folder StreamingAssets/a/b/ and
// Resources.Load("x/y") reads StreamingAssets/Resources/x/y.*; asset names match case-insensitively,
// with or without extension and folders. In such a folder a text file (.txt .csv .json .xml .bytes
// .lua ...) is a TextAsset, a .prefab file is a prefab view (see PrefabViews) that loads as a
// GameObject template, and any other file is art: a blank object of the asked-for type.
// A missing asset: art and prefabs give a blank placeholder object of the asked-for type named
// after the asset (a GameObject for a prefab or when no type is asked); a missing TextAsset gives
// null, as Unity does. A bundle whose folder is missing opens as an empty bundle (all art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes = new byte[0];
        string m_Text;

        public TextAsset() { }

        internal TextAsset(string name, byte[] bytes)
        {
            m_Name = name;
            m_Bytes = bytes;
        }

        public byte[] bytes { get { return m_Bytes; } }

        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
                }
                return m_Text;
            }
        }

        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object { }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return AssetFolders.Load(Application.streamingAssetsPath + "/Resources", path, systemTypeInstance);
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset { get { return m_Asset; } }
    }

    public class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> s_Open = new Dictionary<string, AssetBundle>();

        internal string m_Folder;

        // Opens the folder that stands for the bundle file: the path without ".assetbundle",
        // relative paths from StreamingAssets. A bundle already open can't be opened again.
        public static AssetBundle LoadFromFile(string path)
        {
            string folder = path.Replace('\\', '/');
            if (folder.EndsWith(".assetbundle", StringComparison.OrdinalIgnoreCase))
                folder = folder.Substring(0, folder.Length - ".assetbundle".Length);
            if (!Path.IsPathRooted(folder)) folder = Application.streamingAssetsPath + "/" + folder;
            string key = Path.GetFullPath(folder).ToLowerInvariant();
            if (s_Open.ContainsKey(key))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle();
            bundle.m_Name = Path.GetFileName(path);
            bundle.m_Folder = AssetFolders.FindFolder(folder);
            s_Open[key] = bundle;
            return bundle;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            return AssetFolders.Load(m_Folder, name, type);
        }

        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest();
            request.m_Asset = LoadAsset(name, type);
            request.Complete();
            return request;
        }

        // The bundle's files as lower-case paths inside the bundle ("fish/fish01.prefab").
        public string[] GetAllAssetNames()
        {
            return AssetFolders.List(m_Folder).ConvertAll(n => n.ToLowerInvariant()).ToArray();
        }

        public bool Contains(string name)
        {
            return AssetFolders.Exists(m_Folder, name, typeof(Object));
        }

        // Closes the bundle (the bundle object is destroyed); with true the assets loaded from it
        // are destroyed too.
        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Destroyed = true;
            foreach (var pair in s_Open)
            {
                if ((object)pair.Value == this)
                {
                    s_Open.Remove(pair.Key);
                    break;
                }
            }
            if (unloadAllLoadedObjects) AssetFolders.Unload(m_Folder);
        }

        internal static void Reset() { s_Open.Clear(); }
    }

    // Loads assets from the folders that stand for bundles and Resources, and keeps them: the same
    // asset asked twice is the same object.
    internal static class AssetFolders
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        static readonly string[] TextExtensions = { ".txt", ".csv", ".json", ".xml", ".bytes", ".lua", ".html", ".htm", ".yaml", ".tsv" };

        // Extension of an art file -> the engine type a blank of it is (by name; missing types give null).
        static readonly Dictionary<string, string> ArtTypes = new Dictionary<string, string>
        {
            { ".mat", "Material" }, { ".png", "Texture2D" }, { ".jpg", "Texture2D" }, { ".jpeg", "Texture2D" },
            { ".tga", "Texture2D" }, { ".psd", "Texture2D" }, { ".bmp", "Texture2D" }, { ".exr", "Texture2D" },
            { ".wav", "AudioClip" }, { ".mp3", "AudioClip" }, { ".ogg", "AudioClip" }, { ".aif", "AudioClip" },
            { ".controller", "RuntimeAnimatorController" }, { ".anim", "AnimationClip" }, { ".ttf", "Font" },
            { ".otf", "Font" }, { ".fontsettings", "Font" }, { ".shader", "Shader" }, { ".fbx", "GameObject" },
        };

        enum Kind { Text, Prefab, Art }

        // A file's kind; an asked-for name with no extension counts as a prefab.
        static Kind KindOf(string fileName, bool askedName = false)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            if (ext == ".prefab" || (ext == "" && askedName)) return Kind.Prefab;
            if (Array.IndexOf(TextExtensions, ext) >= 0) return Kind.Text;
            if (ArtTypes.ContainsKey(ext)) return Kind.Art;
            return Kind.Text;
        }

        // The folder as it is on disk (names match case-insensitively), or the path as given.
        internal static string FindFolder(string folder)
        {
            if (Directory.Exists(folder)) return folder;
            string full = Path.GetFullPath(folder);
            string current = Path.GetPathRoot(full);
            foreach (string part in full.Substring(current.Length).Split('/', '\\'))
            {
                if (part.Length == 0) continue;
                string next = null;
                if (Directory.Exists(current))
                {
                    foreach (string dir in Directory.GetDirectories(current))
                        if (string.Equals(Path.GetFileName(dir), part, StringComparison.OrdinalIgnoreCase)) { next = dir; break; }
                }
                if (next == null) return folder;
                current = next;
            }
            return current;
        }

        // The files of a folder as paths inside it, in a fixed order.
        internal static List<string> List(string folder)
        {
            var list = new List<string>();
            if (!Directory.Exists(folder)) return list;
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                list.Add(Path.GetRelativePath(folder, file).Replace('\\', '/'));
            list.Sort(StringComparer.Ordinal);
            return list;
        }

        static bool Wants(Type type, Kind kind)
        {
            if (type == typeof(Object)) return true;
            if (type == typeof(TextAsset)) return kind == Kind.Text;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return kind == Kind.Prefab;
            return kind == Kind.Art;
        }

        // The file of an asset name in a folder, best match first: the path inside the folder,
        // the path without extension, the file name, the file name without extension.
        static string FindFile(string folder, string name, Type type)
        {
            string n = name.Replace('\\', '/').ToLowerInvariant().Trim('/');
            string best = null;
            int bestRank = int.MaxValue;
            foreach (string path in List(folder))
            {
                if (!Wants(type, KindOf(path))) continue;
                string rel = path.ToLowerInvariant();
                string file = Path.GetFileName(rel);
                int rank;
                if (rel == n) rank = 0;
                else if (StripExtension(rel) == n) rank = 1;
                else if (file == n) rank = 2;
                else if (StripExtension(file) == n) rank = 3;
                else continue;
                if (rank < bestRank)
                {
                    best = path;
                    bestRank = rank;
                }
            }
            return best == null ? null : folder + "/" + best;
        }

        static string StripExtension(string path)
        {
            string ext = Path.GetExtension(path);
            return ext.Length == 0 ? path : path.Substring(0, path.Length - ext.Length);
        }

        internal static bool Exists(string folder, string name, Type type)
        {
            return FindFile(folder, name, type) != null;
        }

        internal static Object Load(string folder, string name, Type type)
        {
            if (type == null) type = typeof(Object);
            string file = FindFile(folder, name, type);
            string assetName = Path.GetFileNameWithoutExtension(name.Replace('\\', '/'));
            Kind kind;
            Type baseType;
            if (file != null)
            {
                kind = KindOf(file);
                assetName = Path.GetFileNameWithoutExtension(file);
            }
            else
            {
                // Missing: a text asset stays missing; art and prefabs are blank placeholders.
                kind = type == typeof(TextAsset) ? Kind.Text : type == typeof(Object) ? KindOf(name, true) : Wants(type, Kind.Prefab) ? Kind.Prefab : Kind.Art;
                if (kind == Kind.Text) return null;
            }
            if (kind == Kind.Text) baseType = typeof(TextAsset);
            else if (kind == Kind.Prefab) baseType = typeof(GameObject);
            else baseType = type != typeof(Object) ? type : ArtType(file ?? name);
            if (baseType == null) return null;

            string key = (file ?? folder + "/?" + name.ToLowerInvariant()).ToLowerInvariant() + "|" + baseType.FullName;
            Object asset;
            if (!s_Cache.TryGetValue(key, out asset) || asset.m_Destroyed)
            {
                if (file == null) asset = Placeholders.BlankAsset(baseType, assetName);
                else if (kind == Kind.Text) asset = new TextAsset(assetName, File.ReadAllBytes(file));
                else if (kind == Kind.Prefab) asset = PrefabViews.Load(file);
                else asset = Placeholders.BlankAsset(baseType, assetName);
                if ((object)asset == null) return null;
                s_Cache[key] = asset;
            }
            GameObject go = asset as GameObject;
            if ((object)go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        static Type ArtType(string fileName)
        {
            string typeName;
            if (!ArtTypes.TryGetValue(Path.GetExtension(fileName).ToLowerInvariant(), out typeName)) return typeof(GameObject);
            return typeName == "GameObject" ? typeof(GameObject) : Placeholders.FindEngineType(typeName);
        }

        internal static void Unload(string folder)
        {
            string prefix = folder.ToLowerInvariant() + "/";
            foreach (var pair in new List<KeyValuePair<string, Object>>(s_Cache))
            {
                if (!pair.Key.StartsWith(prefix, StringComparison.Ordinal)) continue;
                s_Cache.Remove(pair.Key);
                if (pair.Value is GameObject) SceneObjects.MarkDestroyed((GameObject)pair.Value);
                else pair.Value.m_Destroyed = true;
            }
        }

        internal static void Reset() { s_Cache.Clear(); }
    }
}
