// Stand-in for the Unity engine: UnityEngine.Events, UnityAction and UnityEvent (a list of listeners).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listListener = new List<UnityAction>();

        public void AddListener(UnityAction call) { listListener.Add(call); }

        public void RemoveListener(UnityAction call) { listListener.Remove(call); }

        public void RemoveAllListeners() { listListener.Clear(); }

        // Calls the listeners present when it starts, in the order they were added.
        public void Invoke()
        {
            foreach (UnityAction call in listListener.ToArray())
            {
                call();
            }
        }
    }
}
