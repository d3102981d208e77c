// Stand-in for the Unity engine: coroutines and yield instructions, advanced by the PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unlike Unity, where an operation completes over frames and, with allowSceneActivation
        /// false, stays undone at progress 0.9, here isDone is always true and progress 1.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public bool allowSceneActivation = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitFor;       // the yielded value
        internal float resumeTime;     // for WaitForSeconds
        internal int yieldFrame;

        internal void Stop() { done = true; Coroutines.all.Remove(this); }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in all.ToArray()) if (ReferenceEquals(c.owner, owner) && c.routine == routine) c.Stop();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in all.ToArray()) if (ReferenceEquals(c.owner, owner)) c.Stop();
        }

        // Runs the coroutine up to its next yield.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.Stop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
                return;
            }
        }

        // endOfFrame: the pass after LateUpdate, resuming WaitForEndOfFrame; otherwise the pass after Update.
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (c.done || (c.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && (c.yieldFrame >= Time.frameCount || !Ready(c))) continue;
                if (endOfFrame && c.yieldFrame > Time.frameCount) continue;
                Advance(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.time >= c.resumeTime;
                case Coroutine other: return other.done;
                case null: return true;
                default:
                    PropertyInfo isDone = c.waitFor.GetType().GetProperty("isDone");
                    return isDone == null || !(isDone.GetValue(c.waitFor) is bool b) || b;
            }
        }
    }
}
