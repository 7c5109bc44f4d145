/*
 * A monster that walks once found. Init starts its move animation, and FindCollider replaces every
 * tween on the transform with a linear slide of 90 local units toward negative x over 65 s. Pause
 * events pause and resume that slide unless isAttacking is set.
 */
using UnityEngine;
using DG.Tweening;

namespace SolbeTro
{
    //平移怪物障碍
    public class MoveMonsObs : MonsterObs
    {
        private void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        private void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        public override void Init()
        {
            base.Init();
            monsterAnimator.Move();
        }

        //被发现
        public override void FindCollider()
        {
            if (isActive == false)
                return;

            //变成动态碰撞器
            transform.DOKill(false);
            // 90 units in 65 s is about 1.4 units per second.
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

        //攻击碰撞
        public override void AttackCollider()
        {
            if (isActive == false)
                return;
            // The base version checks isActive again and also skips while the kill-helper state is
            // on.
            base.AttackCollider();
        }

        void PauseEvent(bool isPause)
        {
            // While isAttacking is set, pausing leaves the tweens running as they are.
            if (isAttacking)
                return;
            if (isPause == true)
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
