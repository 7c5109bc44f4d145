/*
 * A spike obstacle. Init points anim at the Animator on the Model's first child, hands it the
 * controller from the Model root, and resets the Play trigger, which being found then sets.
 * StartTieciAnim plays a legacy animation after delayTime. Touching the role costs hurt HP, while
 * a shield knocks the spike away.
 */
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    public class TieciObs : ObstacleBase
    {
        [SerializeField]
        public Animator anim;
        public Animation obsAnim;
        public Transform animTrrigerPoint;
        public string obsAnimName = string.Empty;
        public float delayTime = 0;

        /// <summary>
        /// 重新初始化
        /// </summary>
        public override void Init()
        {
            // While inactive, Init skips all resetting, the base reset included.
            if (isActive == false)
                return;

            base.Init();
            Transform model = transform.FindChildByName("Model");
            if (model != null)
            {
                // Requires the Model child to have at least one child.
                anim = model.GetChild(0).GetComponent<Animator>();
                Animator myAnim;
                //将animator控制器替换成模型之前带有的控制器
                if ((myAnim = model.GetComponent<Animator>()) != null)
                {
                    anim.runtimeAnimatorController = myAnim.runtimeAnimatorController;
                    // The root Animator is destroyed after its controller moves over, so later
                    // Inits find none to copy and keep the child's controller.
                    Object.Destroy(myAnim);//如果有多余的数据则销毁
                }
            }
            if (anim != null)
                anim.ResetTrigger("Play");
        }

        /// <summary>
        /// 被发现
        /// </summary>
        public override void FindCollider()
        {
            base.FindCollider();
            if (anim != null)
                anim.SetTrigger("Play");//开始播放铁刺动画
        }

        /// <summary>
        /// 开始铁刺动画
        /// </summary>
        public virtual void StartTieciAnim()
        {
            if (obsAnimName != string.Empty && obsAnim != null)
            {
                // Plays only when both a clip name and an Animation are set, after delayTime
                // seconds.
                Invoke("DelayPlayObsAnim", delayTime);
            }
        }

        private void DelayPlayObsAnim()
        {
            obsAnim.Play(obsAnimName);
        }

        /// <summary>
        /// 角色吃到障碍，扣血量
        /// </summary>
        public override void GetItem()
        {
            if (isActive == false)
                return;

            AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_BeHurt);//角色受伤语音
            // Costs hurt health directly, the same rule as monsters.
            //受伤减少血量直接处理，不使用事件分发
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp -= this.hurt;
            RoleController.Instance.TouchObstacle(true);
        }

        public override void TouchPlayerShield()
        {
            if (isActive == false)
                return;
            // A one-time shield is used up after knocking the spike away; a lasting shield knocks
            // it away without ending. With neither shield, nothing happens.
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
