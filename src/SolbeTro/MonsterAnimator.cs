/*
 * Fires the minion's Animator triggers. On first use it also links every MonsterAniCallBack state
 * behaviour on that Animator to the MonsterObs found on this object or a parent, so animation
 * state events can reach the owning monster. The Animator and that link are set up once and
 * cached, and every public method goes through the lazy Anim property.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 小怪的动画：挂在怪物模型上，驱动同一物体或子物体上的 Animator，并把状态回调连到所属的 MonsterObs
    /// </summary>
    public class MonsterAnimator : MonoBehaviour
    {
        private Animator anim;

        /// <summary> 第一次用时找到 Animator，并把它的 MonsterAniCallBack 连到所属的 MonsterObs </summary>
        private Animator Anim
        {
            get
            {
                if (anim == null)
                {
                    // Searches this object and then its children, and uses the first Animator
                    // found.
                    anim = GetComponentInChildren<Animator>();
                    MonsterObs mons = GetComponentInParent<MonsterObs>();
                    foreach (MonsterAniCallBack callBack in anim.GetBehaviours<MonsterAniCallBack>())
                    {
                        callBack.mons = mons;
                    }
                }
                return anim;
            }
        }

        public void Attack()
        {
            Anim.SetTrigger("AttackTrigger");
        }

        public void Dead()
        {
            Anim.SetTrigger("DeadTrigger");
        }

        public void Move()
        {
            // Clears a DeadTrigger that was set but not yet consumed, so a leftover death request
            // cannot fire after movement resumes.
            Anim.ResetTrigger("DeadTrigger");
            Anim.SetTrigger("MoveTrigger");
        }

        /// <summary> 发现角色时的招架（准备）动作 </summary>
        public void ParryAction()
        {
            Anim.SetTrigger("ParryTrigger");
        }
    }
}
