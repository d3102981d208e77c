// Stand-in for the Unity engine: the player loop (object registry, lifecycle messages, one frame per Step).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();

        internal static object Create(Type type) { return Activator.CreateInstance(type, true); }

        // A component just added: Awake and OnEnable when its object is active in the scene.
        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Messages.Call(mb, "OnEnable", null);
            }
        }

        // Coroutines stop when the object goes inactive, not when only the behaviour is disabled (as in Unity).
        static void Sleep(MonoBehaviour mb, bool stopCoroutines = true)
        {
            if (stopCoroutines) Coroutines.StopAll(mb);
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Messages.Call(mb, "OnDisable", null);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb); else Sleep(mb, false);
        }

        // After activeSelf or the parent changed: OnEnable/OnDisable down the subtree if the object's state in the scene changed.
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Sleep(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            toDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                Transform p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
                go.transform.parentTF = null;
            }
            else if (obj is Component c)
            {
                // Here destroying a Transform destroys its whole GameObject, unlike Unity, which
                // refuses to destroy a Transform component and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    if (mb.awoken) Messages.Call(mb, "OnDestroy", null);
                    Forget(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken) Messages.Call(mb, "OnDestroy", null);
                if (c is MonoBehaviour m) Forget(m);
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            gameObjects.Remove(go);
        }

        static void Forget(MonoBehaviour mb)
        {
            Coroutines.StopAll(mb);
            Invokes.Cancel(mb, null);
            behaviours.Remove(mb);
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enableCalled && mb.gameObject.activeInHierarchy; }

        // One frame.
        internal static void Step(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            SceneManagement.SceneManager.LoadPending();

            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.started || !Live(mb)) continue;
                mb.started = true;
                if (Messages.Call(mb, "Start", null) is IEnumerator routine) mb.StartCoroutine(routine);
            }

            Physics.UpdateTriggers();
            // Only Start, Update and LateUpdate are sent each frame; FixedUpdate is never called
            // here, unlike Unity's player loop.
            Call("Update");
            Invokes.Run();
            Coroutines.Run(false);
            Call("LateUpdate");
            Coroutines.Run(true);

            foreach (var d in toDestroy.ToArray())
            {
                if (d.at > Time.time) continue;
                toDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Live(mb) && Messages.Has(mb, message)) Messages.Call(mb, message, null);
        }

        // Everything destroyed and forgotten (host Reset).
        internal static void Clear()
        {
            foreach (GameObject go in gameObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            gameObjects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            Coroutines.all.Clear();
            Invokes.Clear();
        }
    }
}
