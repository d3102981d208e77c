// Stand-in for the Unity engine: AudioSource, plays clips (nothing is heard; play state follows the clock).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;

        bool playing;
        float playEnd;
        float oneShotEnd;

        // Playing from Play until the clip's length has passed (a looping clip until Stop); a one-shot counts too.
        public bool isPlaying
        {
            get { return (playing && (loop || Time.time < playEnd)) || Time.time < oneShotEnd; }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            playEnd = Time.time + clip.length;
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
        }
    }
}
