// Stand-in for the Unity engine (UnityEngine): ParticleSystem, written for this project.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public bool isStopped
        {
            get { return !isPlaying; }
        }

        // As in Unity, Play and Stop also act on the particle systems of the children by default.
        public void Play(bool withChildren = true)
        {
            SetPlaying(true, withChildren);
        }

        public void Stop(bool withChildren = true)
        {
            SetPlaying(false, withChildren);
        }

        void SetPlaying(bool playing, bool withChildren)
        {
            foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                ps.isPlaying = playing;
            }
        }
    }
}
