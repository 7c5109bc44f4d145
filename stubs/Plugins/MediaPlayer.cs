// Stand-in for AVPro Video (RenderHeads.Media.AVProVideo): MediaPlayer, written for this project. No video is decoded; it records that playback started.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : MonoBehaviour
    {
        /// <summary>True once Play was called.</summary>
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }
}
