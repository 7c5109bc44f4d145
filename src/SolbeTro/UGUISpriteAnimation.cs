/*
 * Cycles an Image through SpriteFrames at FPS frames per second, going back to the first frame
 * after the last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    /// <summary>
    /// UI 序列帧动画：按 FPS 循环切换 Image 的 Sprite
    /// </summary>
    public class UGUISpriteAnimation : MonoBehaviour
    {
        /// <summary>
        /// 每秒帧数
        /// </summary>
        public float FPS = 10f;

        public List<Sprite> SpriteFrames = new List<Sprite>();

        /// <summary>
        /// The index of the shown frame; it is advanced before drawing, so the first step shows
        /// curFrame+1.
        /// </summary>
        public int curFrame;

        private Image image;
        private float delta;

        void Awake()
        {
            image = GetComponent<Image>();
        }

        void Update()
        {
            // An empty list or FPS ≤ 0 pauses the animation without building up time, and also
            // avoids dividing or taking a modulo by zero.
            if (SpriteFrames.Count == 0 || FPS <= 0)
            {
                return;
            }
            delta += Time.deltaTime;
            float frameTime = 1f / FPS;
            // Catches up after long frames: at FPS 10, a 0.25 s frame steps twice and keeps 0.05
            // s.
            while (delta >= frameTime)
            {
                delta -= frameTime;
                curFrame = (curFrame + 1) % SpriteFrames.Count;
                image.sprite = SpriteFrames[curFrame];
            }
        }
    }
}
