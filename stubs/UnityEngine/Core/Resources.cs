// Stand-in for Unity's UnityEngine.Resources and ScriptableObject. Load finds what the scene code
// registered (prefabs) and the files under Data/Resources: text files as TextAsset, images as
// Texture2D, and a ScriptableObject from <path>.json through JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            FillSerializedDefaults(so);
            var awake = type.GetMethod("Awake", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            awake?.Invoke(so, null);
            return so;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        /// <summary>Makes a prefab (or other asset) that the scene code built loadable under a path.
        /// A GameObject leaves the scene: it gets no messages and is only a template for Instantiate.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.transform.Detach();
                Transform.MarkPrefab(go.transform);
                go.m_ActiveSelf = true;
            }
            s_Registered[path] = asset;
        }

        internal static void Clear() { s_Registered.Clear(); s_Loaded.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Registered.TryGetValue(path, out var asset)) return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            if (s_Loaded.TryGetValue(path + "|" + systemTypeInstance, out asset)) return asset;
            asset = LoadFile(Path.Combine(Application.dataPath, "Resources", path), systemTypeInstance);
            if (asset != null) { asset.name = Path.GetFileName(path); s_Loaded[path + "|" + systemTypeInstance] = asset; }
            return asset;
        }

        static Object LoadFile(string basePath, Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(basePath + ".json")) return null;
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(basePath + ".json"), so);
                return so;
            }
            // Only .png and .jpg files load as Texture2D in this stub, whereas Unity also imports
            // other image formats, such as .tga or .psd, as textures.
            foreach (var ext in new[] { ".png", ".jpg" })
                if (File.Exists(basePath + ext) && type.IsAssignableFrom(typeof(Texture2D)))
                {
                    var tex = new Texture2D(2, 2);
                    tex.LoadImage(File.ReadAllBytes(basePath + ext));
                    return tex;
                }
            // Only .txt, .xml, .json and .bytes files load as TextAsset in this stub, whereas
            // Unity also imports other text files, such as .csv or .html, as TextAsset.
            foreach (var ext in new[] { ".txt", ".xml", ".json", ".bytes" })
                if (File.Exists(basePath + ext) && type.IsAssignableFrom(typeof(TextAsset)))
                    return new TextAsset(File.ReadAllText(basePath + ext));
            return null;
        }
    }
}
