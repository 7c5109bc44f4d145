/*
 * Drives the boss model's Animator through named triggers, one integer parameter and playback
 * speed. Each public method is a single animation request, and nothing is kept beyond the cached
 * Animator.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// boss的动画：挂在有 Animator 的boss模型上
    /// </summary>
    public class MonsBossAnim : MonoBehaviour
    {
        private Animator anim;

        /// <summary>
        /// Looks up the Animator on this same GameObject at first use and caches it, so calls made
        /// before Start still reach it.
        /// </summary>
        private Animator Anim
        {
            get
            {
                if (anim == null)
                {
                    anim = GetComponent<Animator>();
                }
                return anim;
            }
        }

        public void Behit()
        {
            Anim.SetTrigger("BehitTrigger");
        }

        public void MoveForward()
        {
            Anim.SetTrigger("MoveForwardTrigger");
        }

        public void MoveBack()
        {
            Anim.SetTrigger("MoveBackTrigger");
        }

        /// <summary> 动画速度，暂停时为 0 </summary>
        public void SetSpeed(float speed)
        {
            Anim.speed = speed;
        }

        /// <summary> 表演动作，type 1 为 Show1，2 为 Show2 </summary>
        public void Show(int type)
        {
            // ShowType is set before the trigger fires, so the transition started by ShowTrigger
            // reads the new type.
            Anim.SetInteger("ShowType", type);
            Anim.SetTrigger("ShowTrigger");
        }
    }
}
