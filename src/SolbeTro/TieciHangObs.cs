/*
 * A hanging spike that swings once triggered. Init re-enables the trigger point, and
 * StartTieciAnim starts an endless back-and-forth rotation about local x.
 */
using UnityEngine;
using DG.Tweening;

namespace SolbeTro
{
    public class TieciHangObs : TieciObs
    {
        public float Angle = 50f;//摇晃的角度
        /// <summary>
        /// Inside this class, the name Time refers to this field rather than UnityEngine.Time.
        /// </summary>
        public float Time = 0.3f;//一次往返需要的时间

        public override void Init()
        {
            base.Init();
            animTrrigerPoint.gameObject.SetActive(true);//触发转动动画的碰撞体
        }

        public override void StartTieciAnim()
        {
            float halfAngle = Angle / 2;
            // With Angle 50, the spike starts at -25 degrees and swings to 25 and back, each leg
            // lasting Time seconds. Killing earlier tweens first keeps a repeated trigger from
            // stacking swings.
            this.transform.localRotation = Quaternion.Euler(new Vector3(-halfAngle, 0, 0));
            DOTween.Kill(this.transform,false);
            this.transform.DOLocalRotate(new Vector3(halfAngle, 0, 0), Time, RotateMode.Fast).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
        }

    }
}
