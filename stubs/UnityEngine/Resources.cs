// Stand-in for the Unity engine: Resources, serving host-registered assets and text files under the output's Resources/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, TextAsset> loadedFiles = new Dictionary<string, TextAsset>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // A missing asset (or one of another type) is null, as in Unity; missing art (a sprite, a sound) is a blank placeholder.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object asset))
                return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
            if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(AudioClip))
            {
                Object art = systemTypeInstance == typeof(Sprite) ? new Sprite() : (Object)AudioClip.Create(path, 0f);
                art.name = path;
                return registered[path] = art;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            if (loadedFiles.TryGetValue(path, out TextAsset text)) return text;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta"));
            if (file == null) return null;
            text = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            loadedFiles[path] = text;
            return text;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }

        // Everything loaded: scene objects active or not, prefabs and assets.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in PlayerLoop.gameObjects.ToArray())
            {
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            foreach (Object o in registered.Values.Concat(loadedFiles.Values))
                if (!(o is GameObject) && !o.destroyed && type.IsInstanceOfType(o) && !list.Contains(o)) list.Add(o);
            return list.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in loadedFiles.Where(p => ReferenceEquals(p.Value, assetToUnload)).ToList()) loadedFiles.Remove(pair.Key);
        }

        /// <summary>
        /// Nothing is unloaded here; Unity frees the assets that no object still references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Reset() { registered.Clear(); loadedFiles.Clear(); }
    }
}
