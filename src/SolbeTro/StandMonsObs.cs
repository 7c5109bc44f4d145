/*
 * A monster that stays in place and hops once found. FindCollider records its resting local
 * position and starts a coroutine that moves it up and down under bounceGravity. After each hop it
 * waits standTime and starts again while bouncing is set. Pause events and SetAnimPauseState
 * record isPuase and pause the transform's tweens.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace SolbeTro
{
    //站立不动，原地弹飞的怪物障碍
    public class StandMonsObs : SpringMonsObs
    {
        public float bounceGravity = 9.8f;//弹跳的重力
        public float jumpSpeed = 1.0f;//弹跳速度
        public float standTime = 0.1f;//原地停顿的时间

        private bool bouncing;//是否在弹跳
        private bool isPuase;
        private float bouncingDeltaY;//每一帧需要弹跳的高度
        private Vector3 oriPos;

        private void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        private void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }
        //被发现
        public override void FindCollider()
        {
            if (isActive == false)
                return;
            oriPos = transform.localPosition;
            bouncing = true;
            StartBounce();
        }

        private void StartBounce()
        {
            // Stopping first leaves only one hop loop running, even if FindCollider fires again.
            StopCoroutine("BounceIE");
            StartCoroutine("BounceIE");
        }

        IEnumerator BounceIE()
        {
            float curSpeed = jumpSpeed;
            // Speed falls from jumpSpeed to -jumpSpeed. With the defaults of 1 and 9.8, a hop
            // takes about 0.2 s and peaks about 0.05 units up.
            while (curSpeed > -jumpSpeed)
            {
                curSpeed -= bounceGravity * Time.deltaTime;
                transform.localPosition += new Vector3(0, curSpeed * Time.deltaTime, 0);
                // Clamps y at the resting height, so the monster never sinks below where it was
                // found.
                transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Max(transform.localPosition.y, oriPos.y), transform.localPosition.z);
                // Takes one step per frame, scaled by Time.deltaTime.
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(standTime);

            if (bouncing)
            {
                StartBounce();
            }
        }

        public override void SetAnimPauseState(bool pause)
        {
            isPuase = pause;
            if (pause == true)
            {
                transform.DOPause();
            }
            else
            {
                transform.DOPlay();
            }
        }

        void PauseEvent(bool pause)
        {
            if (isAttacking)
                return;
            isPuase = pause;
            if (pause == true)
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
