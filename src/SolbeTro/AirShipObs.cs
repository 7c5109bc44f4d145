/*
 * Obstacle that damages the role on contact; when it hits an active shield it is knocked away, and
 * a one-time shield is used up.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class AirShipObs : ObstacleBase
    {
		public string spilyAnimationState;
		
		private Animator animator;

		public override void Init()
		{
			base.Init();
			animator = GetComponent<Animator>();
			// A non-empty state name makes Init play that animation with root motion.
			if (spilyAnimationState != string.Empty)
			{
				animator.applyRootMotion = true;
				animator.Play(spilyAnimationState);
			}
		}

		public override void GetItem()
		{//碰到角色了
			if (!isActive)
				return;
			AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_BeHurt);
			MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp -= hurt;
			RoleController.Instance.TouchObstacle(true);
		}

		public override void TouchPlayerShield() 
		{
			if (!isActive)
				return;

			// A one-time shield is ended after the knock-back, while a lasting shield stays on.
			if (RoleController.Instance.isOneceShield)
			{
				animator.applyRootMotion = true;
				AttackAway();
				RoleController.Instance.EndOneceShield();
			}
			else if (RoleController.Instance.isShield)
			{
				animator.applyRootMotion = true;
				AttackAway();
			}
		}
    }
}
