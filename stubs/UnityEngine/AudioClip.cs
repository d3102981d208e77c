// Stand-in for the Unity engine: AudioClip, a sound asset (no samples here, only a name and a length).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float lengthSec;

        public float length { get { return lengthSec; } }

        // Host hook: a blank clip of the given length, standing in for missing sound art.
        public static AudioClip Create(string name, float lengthSeconds)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.lengthSec = lengthSeconds;
            return clip;
        }
    }
}
