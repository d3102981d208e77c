// Stand-in for the Unity engine: WWW, a web request (no network here: it completes at once with an error, as on an offline device).
using System;
using System.Collections;

namespace UnityEngine
{
    public class WWW : IEnumerator, IDisposable
    {
        public readonly string url;

        public WWW(string url) { this.url = url; }

        public string text { get { return string.Empty; } }
        public string error { get { return "Cannot resolve destination host"; } }
        public bool isDone { get { return true; } }

        // As a yield instruction: done, so the coroutine goes on at once.
        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return false; }
        void IEnumerator.Reset() { }

        public void Dispose() { }
    }
}
