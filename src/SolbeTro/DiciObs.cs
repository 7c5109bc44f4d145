/*
 * Obstacle whose child ciTran sits lowered at local y -0.27 and pops up to the origin over 0.3 s
 * with an overshooting ease once its collider is found. Contact damages the role. A shield hit
 * drops ciTran back down and knocks the obstacle away, ending a one-time shield.
 */
using DG.Tweening;
using UnityEngine;

namespace SolbeTro
{
    public class DiciObs : ObstacleBase
    {
		public Transform ciTran;
		private Vector3 origPos = new Vector3(0, -0.27f, 0);
        private Vector3 targPos = Vector3.zero;

        public override void Init()
        {
            base.Init();
			// Reset on each Init so a reused obstacle starts lowered again.
			ciTran.localPosition = origPos;
        }

        public override void FindCollider()
        {		
            base.FindCollider();
			ciTran.DOLocalMove(targPos, 0.3f).SetEase(Ease.OutBack);
        }
        
        public override void GetItem()
		{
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

			if (RoleController.Instance.isOneceShield)
			{
                ciTran.localPosition = origPos;
                AttackAway();
                RoleController.Instance.EndOneceShield();
			}
			else if (RoleController.Instance.isShield)
			{
                ciTran.localPosition = origPos;
                AttackAway();
			}
		}
    }
}
