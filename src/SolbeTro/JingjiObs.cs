/*
 * Obstacle that holds its animation until its collider is found, then fires the Play trigger.
 * Contact damages the role, and a shield hit knocks it away, ending a one-time shield.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class JingjiObs : ObstacleBase
    {

        private Animator anim;
        public override void Init()
        {
            if (!isActive)
                return;
            base.Init();
            // Moves the controller from the Animator on Model to the one on its first child and
            // destroys the holder, so only the child animates. Later Init calls find no holder and
            // keep the child's controller.
            Transform model = ExtensionTool.FindChildByName(this.transform, "Model");
            if (model != null) {
                anim = model.GetChild(0).GetComponent<Animator>();
                Animator holderAnim = model.GetComponent<Animator>();
                if (holderAnim != null) {
                    anim.runtimeAnimatorController = holderAnim.runtimeAnimatorController;
                    Destroy(holderAnim);
                }
            }
            if (anim != null) {
                // Clearing Play keeps a reused obstacle from starting its animation before
                // FindCollider.
                anim.ResetTrigger("Play");
            }
        }

        public override void FindCollider()
        {
            base.FindCollider();
            if (anim != null) {
                anim.SetTrigger("Play");
            }
        }

        public override void GetItem()
        {
            base.GetItem();
            AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_BeHurt);

            MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp -= hurt;
            RoleController.Instance.TouchObstacle(true);
        }

        public override void TouchPlayerShield()
        {
            if (!isActive)
                return;

            if (RoleController.Instance.isOneceShield)
            {
                AttackAway();
                RoleController.Instance.EndOneceShield();
            }
            else if (RoleController.Instance.isShield)
            {
                AttackAway();
            }
        }
    }
}
