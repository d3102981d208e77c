// Stand-in for the Unity engine: MonoBehaviour.Invoke / InvokeRepeating timers, run by the PlayerLoop.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string method; public float time; public float repeat; }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            entries.Add(new Entry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return entries.Exists(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        internal static void Clear() { entries.Clear(); }

        // Calls every timer that is due; a repeating one catches up when a long frame covered several periods.
        internal static void Run()
        {
            foreach (Entry e in entries.ToArray())
            {
                while (entries.Contains(e) && Time.time >= e.time)
                {
                    if (e.owner.destroyed) { entries.Remove(e); break; }
                    if (e.repeat > 0f) e.time += e.repeat; else entries.Remove(e);
                    Messages.Call(e.owner, e.method, null);
                }
            }
        }
    }
}
