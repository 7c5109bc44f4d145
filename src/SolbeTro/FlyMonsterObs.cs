/*
 * Monster that plays its move animation from Init and, once its collider is found, drifts 90 units
 * left along local x over 65 s at a constant rate. Its drift is paused either by
 * SetAnimPauseState, which the attack animation state drives, or by the game's pause event, which
 * is ignored while attacking.
 */
using DG.Tweening;
using UnityEngine;

namespace SolbeTro
{
    public class FlyMonsterObs : MonsterObs
    {
        public override void Init()
        {
            base.Init();
            monsterAnimator.Move();
        }

        public override void FindCollider()
        {
            if (!isActive)
                return;

            transform.DOKill();
            transform.DOBlendableLocalMoveBy(new Vector3(-90, 0, 0), 65).SetEase(Ease.Linear);
        }

        public override void SetAnimPauseState(bool pause)
        {
            if (pause)
            {
                transform.DOPause();
            }
            else
            {
                transform.DOPlay();
            }
        }

        public override void AttackCollider()
        {
            if (!isActive)
                return;

            base.AttackCollider();
        }

		void OnEnable()
		{
			MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
		}
		
		void OnDisable()
		{
			MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
		}

        private void PauseEvent(bool isPause)
        {
            // Skipping the event mid-attack keeps a game unpause from restarting the drift that
            // the attack state is holding.
            if (isAttacking)
                return;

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
