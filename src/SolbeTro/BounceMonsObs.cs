/*
 * Monster that, once its collider is found, drifts left along local x while hopping in place above
 * its starting height, and returns to that start when the drift tween ends. Movement halts either
 * through SetAnimPauseState, which the attack animation state drives, or through the game's pause
 * event, which is ignored mid-attack. Both pause the tween and set isPuase, which freezes the hop
 * loop.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace SolbeTro
{
    public class BounceMonsObs : SpringMonsObs
    {
        private bool bouncing;
        private bool isPuase;
        private float bouncingDeltaY;

        public float bounceGravity = 9.8f;
        public float jumpSpeed = 2f;

        [HideInInspector]
        public float standTime = 0.1f;

        private Vector3 oriPos;

        void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        public override void Init()
        {
            base.Init();
            monsterAnimator.Move();
        }

        public override void FindCollider()
        {
            if (!isActive)
                return;

            // oriPos is both the floor of each hop and the point the monster is put back to after
            // the 65 s drift of -90 units, about 1.4 units per second.
            oriPos = transform.localPosition;
            transform.DOKill();
            transform.DOBlendableLocalMoveBy(new Vector3(-90, 0, 0), 65).SetEase(Ease.Linear).OnComplete(() =>
            {
                bouncing = false;
                StopCoroutine("BounceIE");
                transform.localPosition = oriPos;
            });
            bouncing = true;
            StartBounce();
        }

        private void StartBounce()
        {
            StopCoroutine("BounceIE");
            StartCoroutine("BounceIE");
        }

        /// <summary>
        /// One hop: vertical speed starts at jumpSpeed and falls by bounceGravity per second until
        /// it reaches -jumpSpeed, which with 2 and 9.8 takes about 0.41 s and peaks near 0.2 units.
        /// y is clamped to oriPos.y, and after standTime the hop repeats while bouncing is set.
        /// </summary>
        IEnumerator BounceIE()
        {
            float curSpeed = jumpSpeed;
            while (curSpeed > -jumpSpeed)
            {
                curSpeed -= bounceGravity * Time.deltaTime;
                transform.localPosition = transform.localPosition + new Vector3(0, curSpeed * Time.deltaTime, 0);
                transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Max(transform.localPosition.y, oriPos.y), transform.localPosition.z);
                yield return new WaitForEndOfFrame();
                while (isPuase)
                    yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(standTime);
            if (bouncing)
                StartBounce();
        }

        public override void SetAnimPauseState(bool pause)
        {
            isPuase = pause;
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

        private void PauseEvent(bool pause)
        {
            if (isAttacking)
                return;

            this.isPuase = pause;
            if (pause)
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
