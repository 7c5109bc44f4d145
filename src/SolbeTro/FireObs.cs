/*
 * Obstacle whose fire particles, found under the Effect child if unassigned, stay off after Init
 * and start once its collider is found. Contact damages the role. A shield hit stops the fire and
 * knocks the obstacle away, ending a one-time shield.
 */
using CustomET;
using UnityEngine;

namespace SolbeTro
{
    public class FireObs : ObstacleBase
    {
		public ParticleSystem firePs;

        public override void Init()
        {
            base.Init();
            if(firePs == null)
            {
				Transform fireTran = ExtensionTool.FindChildByName(this.transform, "Effect");
				firePs = fireTran.GetChild(0).GetComponent<ParticleSystem>();
            }
			// Stopped here so a reused obstacle shows no fire until FindCollider runs.
			firePs.Stop();
        }

		public override void FindCollider()
		{			
			base.FindCollider();
			firePs.Play();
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
                firePs.Stop();
                AttackAway();
                RoleController.Instance.EndOneceShield();
			}
			else if (RoleController.Instance.isShield)
			{
                firePs.Stop();
                AttackAway();
			}
		}
    }
}
