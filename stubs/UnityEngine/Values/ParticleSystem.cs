// Stand-in for the Unity engine (UnityEngine): ParticleSystem, written for this project.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public bool isStopped = true;

        // As in Unity, Play and Stop also act on the particle systems of the children by default.
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.isPlaying = true;
                ps.isStopped = false;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.isPlaying = false;
                ps.isStopped = true;
            }
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }
    }
}
