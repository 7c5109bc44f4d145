// Stand-in for the Unity engine (UnityEngine): legacy Animation and AnimationClip, written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode = WrapMode.Once;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string playing;
        float startTime;

        // Host (the inspector's clip list): adds a clip under a name.
        public void AddClip(AnimationClip clip, string newName)
        {
            clips[newName] = clip;
        }

        // Starts the named clip from its start and stops the others; false if there is no such clip.
        public bool Play(string animation)
        {
            if (!clips.ContainsKey(animation))
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            playing = animation;
            startTime = Time.time;
            return true;
        }

        // A clip that does not loop stops once its length has passed.
        public bool IsPlaying(string name)
        {
            if (playing != name)
            {
                return false;
            }
            AnimationClip clip = clips[name];
            return clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong || clip.wrapMode == WrapMode.ClampForever
                || Time.time - startTime < clip.length;
        }
    }
}
