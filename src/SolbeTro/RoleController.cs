/*
 * Singleton that moves the runner along world X on each unpaused frame and owns its combat state.
 * Update holds still while isStopRun, isStay, isSpringing or pause is set. TouchObstacle reacts
 * after an obstacle has already lowered HP: it stops the run on death or starts a timed hurt
 * shield. GoToTarget flies the role along a curve in a restartable coroutine, and Update does not
 * move it during the flight. The particle methods only activate and play the assigned effects.
 */
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 跑酷角色：向前奔跑、护盾、碰到障碍后的受伤反应、攻击特效和弹射
    /// </summary>
    public class RoleController : MonoSingletonBase<RoleController>
    {
        /// <summary> 弹射的动作类型，对应 AnimatorManager 的 SpringForward/SpringSide/SpringPersistent </summary>
        public enum SpringType
        {
            Forward,
            Side,
            Persistent,
        }

        /// <summary> 无敌护盾：碰到的障碍只被撞飞 </summary>
        public bool isShield;
        /// <summary> 一次性护盾：挡掉一次后由 EndOneceShield 结束 </summary>
        public bool isOneceShield;
        public bool isAttacking;
        /// <summary> 停止奔跑（未开始或已死亡），GameController.StartGameFromLoading 开始奔跑 </summary>
        public bool isStopRun = true;
        /// <summary> 原地停留 </summary>
        public bool isStay;
        /// <summary>
        /// Units per second along +X; for example, 8 at a deltaTime of 0.02 moves 0.16 per frame.
        /// </summary>
        public float runSpeed = 8f;
        /// <summary> 受伤后的无敌时间 </summary>
        public float hurtShieldTime = 1f;

        public ParticleSystem attack1Particle, attack2Particle, attack3Particle, restorePowerParticle;
        public AnimatorManager animatorManager;
        public RoleSkill roleSkill = new RoleSkill();

        private bool isSpringing;
        private IEnumerator springIE;

        void Start()
        {
            if (animatorManager == null)
            {
                // Falls back to a child AnimatorManager when none is assigned; every later use
                // checks for null, so the role still works without one.
                animatorManager = GetComponentInChildren<AnimatorManager>();
            }
            if (animatorManager != null)
            {
                animatorManager.Init();
            }
        }

        void Update()
        {
            if (isStopRun || isStay || isSpringing || GameInfo.Instance.IsPause)
            {
                return;
            }
            // Movement is along world +X only, scaled by Time.deltaTime so the speed does not
            // depend on frame rate.
            transform.position += Vector3.right * runSpeed * Time.deltaTime;
        }

        public void EndOneceShield()
        {
            isOneceShield = false;
        }

        /// <summary>
        /// 碰到障碍：伤害已由障碍从 GameInfo.RoleInfo 扣除。血量耗尽则死亡停下，
        /// 否则播放受伤动作并在 hurtShieldTime 内无敌。
        /// </summary>
        public void TouchObstacle(bool isHurt)
        {
            if (!isHurt)
            {
                return;
            }
            // CurHp at 0 or below means death: the run stops, attacking ends, and no hurt shield
            // starts.
            if (GameInfo.Instance.RoleInfo.CurHp <= 0)
            {
                isStopRun = true;
                isAttacking = false;
                if (animatorManager != null)
                {
                    animatorManager.IsDead = true;
                }
                return;
            }
            if (animatorManager != null)
            {
                animatorManager.Behit();
            }
            // Stopping first restarts the timer, so each new hit gives a full hurtShieldTime from
            // now.
            StopCoroutine("HurtShieldIE");
            StartCoroutine("HurtShieldIE");
        }

        IEnumerator HurtShieldIE()
        {
            isShield = true;
            yield return new WaitForSeconds(hurtShieldTime);
            isShield = false;
        }

        public void PlayAttack1Particle()
        {
            PlayParticle(attack1Particle);
        }

        public void PlayAttack2Particle()
        {
            PlayParticle(attack2Particle);
        }

        public void PlayAttack3Particle()
        {
            PlayParticle(attack3Particle);
        }

        public void PlayRestorePowerParticle()
        {
            PlayParticle(restorePowerParticle);
        }

        private void PlayParticle(ParticleSystem particle)
        {
            if (particle == null)
            {
                return;
            }
            // The object is activated before Play, so the effect can play even if its object was
            // left inactive.
            particle.gameObject.SetActive(true);
            particle.Play();
        }

        /// <summary>
        /// 弹射到 target：time 秒内沿弧线飞过去（二次贝塞尔，控制点在中点上方 curve × 距离处），
        /// 暂停时不前进；isInvincible 时飞行中无敌。飞行中不奔跑。
        /// </summary>
        public void GoToTarget(Vector3 target, float curve, float time, SpringType type, bool isInvincible)
        {
            if (animatorManager != null)
            {
                animatorManager.SetSpringState(true);
                switch (type)
                {
                    case SpringType.Forward:
                        animatorManager.SpringForward(time);
                        break;
                    case SpringType.Side:
                        animatorManager.SpringSide(time);
                        break;
                    case SpringType.Persistent:
                        animatorManager.SpringPersistent(time);
                        break;
                }
            }
            // A new spring replaces the one in flight and starts from the current position.
            if (springIE != null)
            {
                StopCoroutine(springIE);
            }
            springIE = GoToTargetIE(target, curve, time, isInvincible);
            StartCoroutine(springIE);
        }

        IEnumerator GoToTargetIE(Vector3 target, float curve, float time, bool isInvincible)
        {
            isSpringing = true;
            if (isInvincible)
            {
                isShield = true;
            }
            Vector3 start = transform.position;
            // The control point sits above the midpoint. For example, start (0,0,0), target
            // (10,0,0) and curve 0.3 give control (5,3,0), and at t 0.5 the role is at (5,1.5,0),
            // half the control height.
            Vector3 control = (start + target) * 0.5f + Vector3.up * (curve * Vector3.Distance(start, target));
            float passed = 0;
            // With a time of 0 or less the loop is skipped and the role snaps to the target at
            // once.
            while (passed < time)
            {
                // Yields before moving, so the first step happens on the next frame.
                yield return null;
                if (GameInfo.Instance.IsPause)
                {
                    continue;
                }
                passed += Time.deltaTime;
                // Clamped so the last frame cannot carry the role past the target.
                float t = Mathf.Clamp01(passed / time);
                float u = 1 - t;
                transform.position = start * (u * u) + control * (2 * u * t) + target * (t * t);
            }
            // Snaps exactly to the target to remove any leftover from the last frame.
            transform.position = target;
            isSpringing = false;
            if (isInvincible)
            {
                isShield = false;
            }
            if (animatorManager != null)
            {
                animatorManager.SetSpringState(false);
                // Restores the animator speed to 1 once the flight ends.
                animatorManager.SetSpeed(1);
            }
            // Cleared so the next GoToTarget has nothing to stop.
            springIE = null;
        }
    }
}
