/*
 * Item that drives an Animator when it is picked up. Init moves the controller from Model's own
 * Animator onto its first child's Animator and destroys the holder. It then clears triggers and
 * enables AniTriggerCol. GetItem fires the "Play" trigger and hides that collider.
 */
using UnityEngine;
using CustomET;

namespace SolbeTro {
    /// <summary>
    /// 被吃之后使用动画控制
    /// </summary>
    public class ItemAnimatorBase : ItemBase {

        /// <summary> 动画trigger触发器，子弹靠近时动画开始 </summary>
        public Transform AniTriggerCol;
        private Animator anim;

        public override void Init() {
            base.Init();
            //开启动画组件
            Transform model = transform.FindChildByName("Model");
            if (model != null) {
                // Requires Model to have a child. Without Model, anim stays null and Play and
                // ResetTriggers do nothing.
                anim = model.GetChild(0).GetComponent<Animator>();
                Animator holderAnim = model.GetComponent<Animator>();
                if (holderAnim != null) {
                    anim.runtimeAnimatorController = holderAnim.runtimeAnimatorController;
                    Destroy(holderAnim);
                }
            }
            // Clears triggers left from earlier use, so a reused item does not start with a
            // pending Play.
            ResetTriggers();
            AniTriggerCol.gameObject.SetActive(true);
        }

        public override void GetItem() {
            base.GetItem();
            //播放动画
            Play();
            AniTriggerCol.gameObject.SetActive(false);
        }

        public void Play() {
            if (anim != null) {
                anim.SetTrigger("Play");
            }
        }

        private void ResetTriggers() {
            if (anim != null) {
                anim.ResetTrigger("Reset");
                anim.ResetTrigger("Play");
            }
        }
    }

}
