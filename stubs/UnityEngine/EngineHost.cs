// Stand-in for the Unity engine: the host hooks (no Unity API) that the example and the tests use to drive the engine.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        // host hook: log lines go to the console unless turned off; every line also reaches onLog.
        public static bool logToConsole = true;
        public static Action<LogType, string> onLog;

        // host hook: run one frame of dt seconds.
        public static void Step(float dt) { PlayerLoop.Step(dt); }

        // host hook: run frames of dt seconds until the given time has passed.
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0f; t < seconds - 1e-5f; t += dt) Step(dt);
        }

        // host hook: the builder creating a scene's objects when SceneManager.LoadScene(name) runs.
        public static void RegisterScene(string name, Action builder) { SceneManager.builders[name] = builder; }

        // host hook: an asset or prefab served by Resources.Load(path). A GameObject becomes a prefab (out of the scene).
        public static void RegisterAsset(string path, Object asset)
        {
            if (asset is GameObject go) MakePrefab(go);
            Resources.registered[path] = asset;
        }

        // host hook: a new prefab root, out of the scene from the start (no Awake/OnEnable/Update on it or its
        // children; parent children to it before adding their components).
        public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

        // host hook: turns a root object into a prefab (its scripts stop receiving messages).
        public static void MakePrefab(GameObject go)
        {
            if (go.isAsset) return;
            bool was = go.activeInHierarchy;
            go.transform.SetParent(null);
            go.isAsset = true;
            PlayerLoop.ActiveChanged(go, was);
        }

        // host hook: input state read by Input during the next frames.
        public static void SetKey(KeyCode key, bool down) { if (down) Input.held.Add(key); else Input.held.Remove(key); }
        public static void SetMouseButton(int button, bool down) { Input.mouse[button] = down; }
        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }

        // host hook: the screen size and the folder behind Application.persistentDataPath.
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetPersistentDataPath(string path) { Application.persistentDataPath = path; }

        // host hook: destroys every object and forgets scenes, assets, input, time and pending work.
        public static void Reset()
        {
            PlayerLoop.Clear();
            SceneManager.Reset();
            Resources.Reset();
            Physics.Reset();
            Input.Reset();
            Time.Reset();
        }
    }
}
