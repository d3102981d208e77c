// Stand-in for the Unity engine: UnityEngine.Assertions.Assert (a failed check throws).
using System;

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            if (!condition) throw new Exception("Assertion failed: value was False");
        }
    }
}
