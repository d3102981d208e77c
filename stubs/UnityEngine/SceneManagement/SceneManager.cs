// Stand-in for the Unity engine: UnityEngine.SceneManagement, scenes built by builders the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        /// <summary>
        /// Any scene with a name counts as loaded here, so only the default Scene reads as not
        /// loaded; Unity reports the scene's real load state.
        /// </summary>
        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        // Loaded at the start of the next frame.
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending.Add((sceneName, mode));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            return new AsyncOperation();
        }

        internal static void LoadPending()
        {
            var batch = pending.ToArray();   // a load asked for while loading waits for the next frame
            pending.Clear();
            foreach (var (name, mode) in batch)
            {
                if (mode == LoadSceneMode.Single)
                    foreach (GameObject go in PlayerLoop.gameObjects.ToArray())
                        if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad && !go.isAsset) PlayerLoop.DestroyNow(go);
                var scene = new Scene { name = name };
                if (mode == LoadSceneMode.Single) active = scene;
                builders[name]();
                sceneLoaded?.Invoke(scene, mode);
            }
        }

        internal static void Reset()
        {
            builders.Clear();
            pending.Clear();
            active = default(Scene);
            sceneLoaded = null;
        }
    }
}
