/*
 * Spinning cutter obstacle that, once its collider is found, slides 50 units left in world x over
 * 9 s and then returns itself to the ItemsPool. Init looks up its blade under Model and its
 * particles under Effect when they are not assigned. The global pause event pauses only the slide.
 */
using CustomET;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
    public class CutterObs : ObstacleBase
    {
        public Transform cutterTran;
        public ParticleSystem parti;

        public override void Init()
        {
            base.Init();

            if (cutterTran == null) {
                cutterTran = ExtensionTool.FindChildByName(this.transform,"Model").GetChild(0);
            }

            if (parti == null) {
				Transform effectTran = ExtensionTool.FindChildByName(this.transform, "Effect");
				parti = effectTran.GetChild(0).GetComponent<ParticleSystem>();
            }
        }

        public override void GetItem()
		{
            base.GetItem();
			if (!isActive)
				return;
			AudioManger.Instance.PlaySound(AudioManger.SoundName.Role_Dub_BeHurt);
			MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp -= hurt;
			RoleController.Instance.TouchObstacle(true);
		}

		public override void FindCollider()
		{
            parti.Play();
			transform.DOKill(false);
			cutterTran.DOKill(false);
			// The spin turns 360° about local z every 0.5 s with no end, so it runs until
			// RecycleCutter kills it.
			cutterTran.DOBlendableLocalRotateBy(new Vector3(0, 0, 360), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
			transform.DOBlendableMoveBy(new Vector3(-50, 0, 0), 9f).SetEase(Ease.Linear).OnComplete(RecycleCutter);
		}

        void RecycleCutter()
        {
            if(pool == null)
                pool = PoolManager.Pools["ItemsPool"];
            
            // Despawn only runs for an object still active in the hierarchy; the tweens are killed
            // either way.
            if (transform.gameObject.activeInHierarchy)
            {
				pool.Despawn(transform);
            }	
			cutterTran.DOKill(false);
			transform.DOKill(false);			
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
			// The spin tween targets cutterTran, so it keeps turning while the game is paused.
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
