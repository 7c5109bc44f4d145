/*
 * Plays looping DOTween animations described by inspector-set UITweenInfo entries. Start raises
 * isPlay, and the next Update clears it and builds tweens once for each entry that has objects;
 * setting isPlay true again rebuilds them. CreateGameAni first kills each object's running tweens.
 * It then applies shared parameters (ease, 999 yoyo loops, relative flag) to one move or scale
 * tween per object; None and Rotate create nothing.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// UI动画类型
    /// </summary>
    public class UITweenEffect : MonoBehaviour
    {
        /// <summary>
        /// UI动画的对象
        /// </summary>
        public UITweenInfo[] Infos;

        public bool isPlay;

        // Use this for initialization
        void Start()
        {
            isPlay = true;
        }

        /// <summary>
        /// 每帧调
        /// </summary>
        void Update()
        {
            if (isPlay)
            {
                isPlay = false;
                // Entries with an empty objs array are skipped. A null Infos or objs array throws
                // NullReferenceException here.
                for (int i = 0; i < Infos.Length; i++)
                {
                    if (Infos[i].objs.Length > 0)
                    {
                        CreateGameAni(Infos[i]);
                    }
                }
            }
        }



        /// <summary>
        /// 播放动画
        /// </summary>
        public void PlayAnimation()
        {

        }

        /// <summary>
        /// 停止动画
        /// </summary>
        public void StopAnimation()
        {

        }



        /// <summary>
        /// 创建动画
        /// </summary>
        /// <param name="info"></param>
        public void CreateGameAni(UITweenInfo info)
        {

            for (int j = 0; j < info.objs.Length; j++)
            {
                // DOKill(false) stops existing tweens without snapping them to their end values,
                // so a rebuild does not stack a second tween on the same transform.
                info.objs[j].transform.DOKill(false);
            }

            // With 999 yoyo loops the object goes start to end and back repeatedly, each leg
            // taking duration seconds with the chosen ease.
            TweenParams tweenParams = new TweenParams().SetEase(info.easeType).SetLoops(999, LoopType.Yoyo);

            tweenParams.SetRelative(info.relative);
            switch (info.type)
            {
                case AnimationType.None:
                    break;
                case AnimationType.Move:
                    for (int j = 0; j < info.objs.Length; j++)
                    {
                        // With relative false, the object is reset to startValue before tweening.
                        // With relative true, it starts from where it is and endValue is treated
                        // as an offset.
                        if (!info.relative)
                        {
                            info.objs[j].transform.localPosition = info.startValue;
                        }
                        info.objs[j].transform.DOMove(info.endValue, info.duration).SetAs(tweenParams);
                    }
                    break;
                case AnimationType.Rotate:
                    break;
                case AnimationType.Scale:
                    for (int j = 0; j < info.objs.Length; j++)
                    {
                        if (!info.relative)
                        {
                            info.objs[j].transform.localScale = info.startValue;
                        }
                        info.objs[j].transform.DOScale(info.endValue, info.duration).SetAs(tweenParams);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// UI动画信息
    /// </summary>
    [Serializable]
    public class UITweenInfo
    {
        public GameObject[] objs;               // 动画对象

        public AnimationType type;              // 动画类型

        public Ease easeType = Ease.Linear;     // 动画的算法

        public bool relative;                   // 是否预设状态先赋值

        public Vector3 startValue;              // 起始值

        public Vector3 endValue;                // 结束值

        public float duration;                    // 时间
    }
}
