// Stand-in for the Unity engine: Application (persistentDataPath the host may set).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");

        // The folder exists when read, as in Unity.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            internal set { dataPath = value; }
        }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;
        public static bool isQuitting { get; internal set; }

        public static void Quit() { isQuitting = true; }
    }
}
