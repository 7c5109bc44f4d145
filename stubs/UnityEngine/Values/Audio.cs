// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip, written for this project.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;
        float startTime;

        // Plays the clip from its start (nothing without a clip); audio runs on real time.
        public void Play()
        {
            playing = clip != null;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }

        // A clip that does not loop stops once its length has passed.
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length); }
        }
    }
}
