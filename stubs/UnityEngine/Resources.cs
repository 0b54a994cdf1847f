// Stand-in of the Unity engine's Resources: loads views (.prefab), settings (.asset), text (.txt/.bytes/.json) from the resource roots; art gets a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_Extensions = { ".prefab", ".asset", ".txt", ".bytes", ".json" };
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> s_Placeholders = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            Object asset = LoadFile(path);
            if (asset != null)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return null;
            }
            // Where no file matches, this stub hands out one cached blank instance per path and
            // type; Unity returns null for a missing path.
            if (type.IsAbstract || type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset) || typeof(Component).IsAssignableFrom(type)) return null;
            if (!s_Placeholders.TryGetValue((path, type), out Object blank) || blank == null)
            {
                blank = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
                blank.name = path.Substring(path.LastIndexOf('/') + 1);
                s_Placeholders[(path, type)] = blank;
            }
            return blank;
        }

        /// <summary>
        /// Unloads nothing here and is already done; Unity frees unreferenced assets
        /// asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_IsDone = true };
        /// <summary>
        /// Empty in this stub; Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        static Object LoadFile(string path)
        {
            if (s_Loaded.TryGetValue(path, out Object cached) && cached != null) return cached;
            foreach (string root in Engine.settings.resourceRoots)
            {
                foreach (string ext in s_Extensions)
                {
                    string file = Path.Combine(root, path + ext);
                    if (!File.Exists(file)) continue;
                    Object asset;
                    switch (ext)
                    {
                        case ".prefab": asset = ViewLoader.Load(file); break;
                        case ".asset": asset = AssetLoader.Load(file); break;
                        default: asset = new TextAsset(File.ReadAllBytes(file)); break;
                    }
                    if (asset.name == "") asset.name = Path.GetFileNameWithoutExtension(file);
                    return s_Loaded[path] = asset;
                }
            }
            return null;
        }

        internal static Type FindType(string fullName)
        {
            foreach (System.Reflection.Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Resources).Assembly).Assemblies)
            {
                Type t = a.GetType(fullName);
                if (t != null) return t;
            }
            return null;
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Placeholders.Clear();
        }
    }
}
