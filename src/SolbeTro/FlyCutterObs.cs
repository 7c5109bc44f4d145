/*
 * Cutter thrown by AiLeiMonsterObs: Launch spins its blade and slides it 50 units left in world x
 * over 9 s, after which it despawns into the ItemsPool. Contact damages the role and a shield hit
 * knocks it away. BeKill stops its particles and knocks it away without reporting a kill. Only the
 * slide tween reacts to the game's pause event.
 */
using CustomET;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
    public class FlyCutterObs : ObstacleBase
    {
        public Transform cutterTran;
        public ParticleSystem parti;

        public override void Init()
        {
            base.Init();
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
                AttackAway();
                RoleController.Instance.EndOneceShield();
            }
            else if (RoleController.Instance.isShield)
            {
                AttackAway();
            }
        }

        /// <summary>
        /// Needs cutterTran and parti set beforehand, since Init does not look them up. The blade
        /// turns once every 0.2 s with no end until RecycleCutter kills it.
        /// </summary>
        public void Launch()
        {
            parti.Play();
            transform.DOKill(false);
            cutterTran.DOKill(false);
            cutterTran.DOBlendableLocalRotateBy(new Vector3(0, 0, 360), 0.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
            transform.DOBlendableMoveBy(new Vector3(-50, 0, 0), 9f).SetEase(Ease.Linear).OnComplete(RecycleCutter);
        }
        
        void RecycleCutter()
        {
            if(pool == null)
                pool = PoolManager.Pools["ItemsPool"];
            
            // Despawn only runs while the object is active in the hierarchy; the tweens are killed
            // either way.
            if (transform.gameObject.activeInHierarchy)
            {
                pool.Despawn(transform);
            }	
            cutterTran.DOKill(false);
            transform.DOKill(false);			
        }

		public override KillType BeKill()
		{
            parti.Stop();
			AttackAway();
            return KillType.None;
		}

		void OnEnable()
		{
			MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
		}

		void OnDisable()
		{
			MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
		}

		void PauseEvent(bool isPause)
		{
			if (isPause)
			{
                transform.DOPause();
			}
			else
			{
                transform.DOPlay();
			}
		}
    }
}
