/*
 * An Image that animates itself while playing. Each Update samples curves for scale and z
 * rotation, a gradient for colour, and steps through SpriteFrames for frame animation, each part
 * switched on by its toggle. Curve time is measured from the last Play. While not playing, or
 * while there is no sprite, the mesh is emptied so nothing is drawn. Each Update copies IsPlaying
 * to every UGUIEffectSystem found at Start under this object, including itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    [ExecuteInEditMode]
    public class UGUIEffectSystem : Image
    {
        public bool AutoPlay = true;
        public bool IsPlaying;

        public bool scaleToggle;
        public AnimationCurve ScaleXCurve = AnimationCurve.Linear(0, 1, 1, 1);
        public AnimationCurve ScaleYCurve = AnimationCurve.Linear(0, 1, 1, 1);
        public LoopTypeEm ScaleLoopType = LoopTypeEm.Restart;


        private float StartPlayTime, curTime;

        public bool rotToggle;
        public AnimationCurve RotCurve = AnimationCurve.Linear(0, 0, 1, 0);
        public LoopTypeEm RotLoopType = LoopTypeEm.Restart;

        private UGUIEffectSystem[] childrenSystem;

        public bool colorToggle;
        public Gradient ColorGradient;
        public float ColorTweenDuration = 1f;

        public bool frameToggle;
        public float FPS = 1f;

        public bool Foward = true;
        public AnimationCurve FrameCurve = AnimationCurve.Linear(0, 5, 1, 5);
        public LoopTypeEm FrameLoopType = LoopTypeEm.Restart;
        private int mCurFrame;
        private float mDelta = 0f;
        public Image ImageSource;
        public List<Sprite> SpriteFrames;
        public float BlankDuration;
        private float curDur;
        private bool lastFrameComplete = false;

        public enum LoopTypeEm
        {
            None = 0, //不循环
            Restart = 1, //重新播放
            PingPong = 2,		//反向播放
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Play, Resume and PlayReverse mark the vertices dirty so this runs again. Pause does
            // not, so a paused image keeps its last mesh until something else rebuilds it.
            if (ImageSource.sprite == null || IsPlaying == false)
            {
                vh.Clear();
                return;
            }
            base.OnPopulateMesh(vh);
        }
        protected override void Awake()
        {
            base.Awake();
            ImageSource = this.GetComponent<Image>();
        }
        protected override void Start()
        {
            base.Start();
            // Children are collected once at Start, so systems added later are not driven.
            childrenSystem = this.transform.GetComponentsInChildren<UGUIEffectSystem>();
            if (AutoPlay)
            {
                Play();
            }
            else
            {
                IsPlaying = false;
            }
        }

        private void SetChildrenSystem()
        {
            if (childrenSystem == null || childrenSystem.Length < 1)
            {
                return;
            }
            foreach (var item in childrenSystem)
            {
                item.IsPlaying = IsPlaying;
            }
        }

        public void Play()
        {
            this.IsPlaying = true;
            this.StartPlayTime = Time.time;
            // The mesh cleared while stopped is built again.
            SetVerticesDirty();
        }

        public void PlayReverse()
        {
            // Unlike Play, this does not reset the start time and leaves Foward as it is.
            this.IsPlaying = true;
            SetVerticesDirty();
        }

        void Update()
        {

            // curTime keeps running while paused, so Resume picks up the curves at the time
            // elapsed since Play, not where they stopped.
            this.curTime = Time.time - StartPlayTime;
            // Children follow this component's play state even while it is stopped, because this
            // runs before the early return.
            SetChildrenSystem();
            if (IsPlaying == false)
            {
                return;
            }
            DoScale();
            DoRot();
            DoColor();
            DoFrame();
        }

        public void Pause()
        {
            this.IsPlaying = false;
        }


        public void Resume()
        {
            if (IsPlaying == false)
            {
                this.IsPlaying = true;
                SetVerticesDirty();
            }
        }

        public void Stop()
        {
            this.mCurFrame = 0;
            SetSprite(mCurFrame);
            this.IsPlaying = false;
        }

        public void Rewind()
        {
            this.mCurFrame = 0;
            SetSprite(mCurFrame);
            Play();
        }


        private void DoScale()
        {

            if (scaleToggle == false)
            {
                return;
            }
            // Curves take seconds since Play. The default curves hold scale at 1, so turning on
            // the toggle alone changes nothing. Z scale is kept.
            this.transform.localScale = new Vector3(ScaleXCurve.Evaluate(curTime), ScaleYCurve.Evaluate(curTime), transform.localScale.z);
        }

        private void DoRot()
        {

            if (rotToggle == false)
            {
                return;
            }
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, RotCurve.Evaluate(curTime)));

        }

        private void DoColor()
        {

            if (colorToggle == false)
            {
                return;
            }
            if (ColorTweenDuration == 0f)
            {
                return;
            }
            if (ImageSource != null && ColorGradient != null)
            {

                // The gradient position wraps every ColorTweenDuration seconds in steps of
                // 1/10000. At 2.5 s with a duration of 2: 2.5 × 0.5 × 10000 = 12500, mod 10000
                // gives 2500, so 0.25 is sampled.
                this.ImageSource.color = ColorGradient.Evaluate((curTime * (1f / (ColorTweenDuration == 0 ? 1 : ColorTweenDuration)) * 10000) % 10000 / 10000);//防止越界


            }




        }

        private void DoFrame()
        {

            if (frameToggle == false)
            {
                return;
            }
            if (FrameCount < 2)
            {
                return;
            }
            mDelta += Time.deltaTime;

            // FrameCurve gives the frame rate over time, 5 per second by default, so a frame
            // advances once more than 0.2 s of delta has built up.
            FPS = FrameCurve.Evaluate(curTime);

            // While the blank pause after a loop is pending, the sprite is held at null, so
            // OnPopulateMesh draws nothing.
            if (lastFrameComplete == true)
            {
                ImageSource.sprite = null;
                return;
            }

            if (mDelta > 1f / FPS)
            {

                lastFrameComplete = false;
                mDelta = 0f;
                // None and Restart always step forward. Only PingPong reads Foward.
                if (FrameLoopType == LoopTypeEm.Restart || FrameLoopType == LoopTypeEm.None)
                {
                    mCurFrame++;
                }
                else if (FrameLoopType == LoopTypeEm.PingPong)
                {
                    if (Foward)
                    {
                        mCurFrame++;
                    }
                    else
                    {
                        mCurFrame--;
                    }
                }

                if (mCurFrame >= FrameCount)
                {
                    if (FrameLoopType == LoopTypeEm.Restart)
                    {
                        mCurFrame = 0;
                    }
                    else if (FrameLoopType == LoopTypeEm.PingPong)
                    {
                        this.Foward = !this.Foward;
                        // PingPong turns without repeating the end frame. With 5 frames the index
                        // reaches 5 and drops to 3. At the start, the index goes from -1 to 1.
                        mCurFrame = FrameCount - 2;

                    }
                    else if (FrameLoopType == LoopTypeEm.None)
                    {
                        // None stops after passing the last frame. The index stays one past the
                        // end and the last shown sprite remains.
                        this.IsPlaying = false;
                        return;
                    }
                    // A completed loop or turn starts a pause of BlankDuration seconds.
                    // ResetBlankTime ends it and shows the current index again.
                    lastFrameComplete = true;
                    CancelInvoke("ResetBlankTime");
                    Invoke("ResetBlankTime", BlankDuration);

                }
                else if (mCurFrame < 0)
                {
                    if (FrameLoopType == LoopTypeEm.PingPong)
                    {
                        this.Foward = !this.Foward;
                        mCurFrame = 1;

                    }
                    else if (FrameLoopType == LoopTypeEm.None)
                    {
                        this.IsPlaying = false;
                        return;
                    }
                    lastFrameComplete = true;
                    CancelInvoke("ResetBlankTime");
                    Invoke("ResetBlankTime", BlankDuration);


                }

                SetSprite(mCurFrame);


            }
        }

        private void ResetBlankTime()
        {
            this.lastFrameComplete = false;
            this.mDelta = 0f;
            SetSprite(mCurFrame);
        }

        /// <summary>
        /// Number of frames.
        /// </summary>
        public int FrameCount
        {
            get
            {
                if (SpriteFrames == null || SpriteFrames.Count < 1)
                {
                    return 0;
                }
                return SpriteFrames.Count;
            }
        }
        private void SetSprite(int idx)
        {
            // Missing data or a too-large index only logs the three checks, the index and the
            // count, and leaves the sprite unchanged.
            if (ImageSource == null || SpriteFrames == null || SpriteFrames.Count <= 0 || idx >= SpriteFrames.Count)
            {
                int count = SpriteFrames == null ? 0 : SpriteFrames.Count;
                Debug.Log((ImageSource == null) + " " + (SpriteFrames == null) + " " + (count <= 0) + " " + idx + " " + count);
                return;
            }
            ImageSource.sprite = SpriteFrames[idx];
        }


    }
}
