// Stand-in for the Unity engine: Input (keys, mouse, axes) holding the state the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only these keys exist in this stub; their numbers are the same as in Unity's much longer
    /// KeyCode.
    /// </summary>
    public enum KeyCode { None = 0, M = 109, R = 114, S = 115, U = 117, W = 119, X = 120, Z = 122 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        internal static readonly bool[] mouse = new bool[3];
        static readonly bool[] mouseLastFrame = new bool[3];
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> frameStart = new HashSet<KeyCode>();
        static bool[] mouseFrameStart = new bool[3];

        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return frameStart.Contains(key) && !heldLastFrame.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !frameStart.Contains(key) && heldLastFrame.Contains(key); }

        public static bool GetMouseButton(int button) { return mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseFrameStart[button] && !mouseLastFrame[button]; }
        public static bool GetMouseButtonUp(int button) { return !mouseFrameStart[button] && mouseLastFrame[button]; }

        /// <summary>
        /// An axis name never set gives 0 here, while Unity throws an ArgumentException for an axis
        /// not set up in the input manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        // Down/Up compare the state at this frame's start with the last frame's.
        internal static void BeginFrame()
        {
            frameStart = new HashSet<KeyCode>(held);
            mouseFrameStart = (bool[])mouse.Clone();
        }

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(frameStart);
            mouseFrameStart.CopyTo(mouseLastFrame, 0);
        }

        internal static void Reset()
        {
            held.Clear(); heldLastFrame.Clear(); frameStart.Clear(); axes.Clear();
            for (int i = 0; i < 3; i++) mouse[i] = mouseLastFrame[i] = mouseFrameStart[i] = false;
            mousePosition = Vector3.zero;
        }
    }
}
