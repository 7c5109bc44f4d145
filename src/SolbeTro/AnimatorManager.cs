/*
 * Translates gameplay calls into parameters on the character's Animator, mostly bools and
 * triggers, and keeps a little state the Animator does not hold. Init must run before anything
 * else, because every member writes through anim and Init also links each AnimatorStateCallBack
 * behaviour back to this component. Those behaviours report each state enter and exit to
 * MotionEnterHandler and MotionExitHandler, which advance attackState. Attack then reads
 * attackState to choose the next combo trigger. Timed behaviour (idle fidgets, the show cycle, the
 * delayed talk panel, the combo reset) runs through Invoke and through coroutines started by name.
 */
using UnityEngine;
using System.Collections;
using System;
using CustomET;

namespace SolbeTro
{
	public class AnimatorManager : MonoBehaviour
	{
		Animator anim;
		AnimatorStateInfo animState;
		CharacterController character;

		/**角色移动速度**/
		Vector3 moveDelta = Vector3.zero;
        //当前状态是否显示
        bool isShow;

		//是否向前移动
		bool isMoveForward;

		/// <summary>
		/// Number of idle fidget ticks since the character last stopped moving forward; its parity
		/// picks which of the two fidget triggers fires.
		/// </summary>
		int count;

        /// <summary>
        /// Steps of the melee combo. A step is recorded when the Animator enters the matching
        /// attack state, not when Attack is called.
        /// </summary>
        enum AttackState
        {
            NoneAttack,
            Attack1,
            Attack2,
            Attack3,
        }

        AttackState attackState;

        /// <summary>
        /// ShowType chosen by the previous RandomShow call. It is 0 until the first call; after
        /// that, each new pick is forced to differ from it.
        /// </summary>
        int lastShow;

		public void Init()
		{
			anim = GetComponentInChildren<Animator>();
			// Giving every behaviour on the controller a back reference is what lets state enters
			// and exits reach MotionEnterHandler and MotionExitHandler.
			AnimatorStateCallBack[] behaviors = anim.GetBehaviours<AnimatorStateCallBack>();
			foreach (var item in behaviors)
			{
				item.animatorController = this;
			}

		}

		public bool IsGround {
			set { anim.SetBool("IsGround", value); }
		}

		public bool IsShow {
			set {
				anim.SetBool("IsShow", value);
				isShow = value;
			}
            get { return isShow; }
		}

		public bool IsMoveForward {
			set {
				isMoveForward = value;
				anim.SetBool ("IsMoveForward", value);
				// Moving forward stops the idle fidgets. Stopping restarts the count and schedules
				// StayLittleActionLoop 0.5 s later and then every 6 s.
				if (value)
                {
                    CancelInvoke("StayLittleActionLoop");
                }
                else
                {
					count = 0;
                    InvokeRepeating("StayLittleActionLoop",0.5f,6);
                }
            }
            get { return isMoveForward; }
		}

		#region 持续移动和停止时，动作
		void StayLittleActionLoop()
		{
			// Count goes 1, 2, 3, ..., so the first tick (odd) fires action 2 and the next fires
			// action 1, alternating from there.
			count++;
			if (count % 2 == 0)
			{
				anim.SetTrigger("StayLittleAction1Trigger");
			}
			else
			{
				anim.SetTrigger("StayLittleAction2Trigger");
			}
		}
		#endregion

        /// <summary>
        /// Turning on sets the bool and fires the trigger; turning off only lowers the bool. Roll,
        /// Climb and Bounce follow the same pattern, while Strop and Fly also reset their trigger
        /// on false so an unconsumed trigger cannot fire later.
        /// </summary>
        public bool IsSlide
        {
            set {
                anim.SetBool("IsSlide", value);
                if (value)
                    anim.SetTrigger("SlideTrigger");
            }
        }

        public bool IsRoll
        {
            set {
                anim.SetBool("IsRoll", value);
                if (value)
                    anim.SetTrigger("RollTrigger");
            }
        }

        public bool IsClimb
        {
            set {
                anim.SetBool("IsClimb", value);
                if (value)
                    anim.SetTrigger("ClimbTrigger");
            }
        }

        public bool IsBounce
        {
            set {
                anim.SetBool("IsBounce", value);
                if (value)
                    anim.SetTrigger("BounceTrigger");
            }
        }

        public bool IsStrop
        {
            set {
                anim.SetBool("IsStrop", value);
                if (value)
                    anim.SetTrigger("StropTrigger");
                else
                    anim.ResetTrigger("StropTrigger");
            }
        }

        public bool IsFly
        {
            set
            {
                anim.SetBool("IsFly", value);
                if (value)
                    anim.SetTrigger("FlyTrigger");
                else
                    anim.ResetTrigger("FlyTrigger");
            }
        }

        public bool IsDead
        {
            set { anim.SetBool("IsDead", value); }
        }

        public bool IsDrag
        {
            set { anim.SetBool("IsDrag", value); }
        }

        public void BounceJump()
        {
            anim.SetTrigger("BounceJumpTrigger");
        }

		#region UI Animation

		/// <summary>
		/// 下落状态
		/// </summary>
		public void Idle()
		{
			// Set with SetBool and never cleared in this class.
			anim.SetBool("IdleTrigger", true);
		}

		/// <summary>
		/// 起飞状态
		/// </summary>
		public void StartGame()
		{
			anim.SetTrigger("StartTrriger");
		}

		/// <summary>
		/// 跑动
		/// </summary>
		public void Run()
		{
			anim.SetTrigger("RunTrigger");
		}

		public void Dash()
		{
			anim.SetTrigger("DashTrigger");
		}
		#endregion

		#region 关卡开始动画

		public void Enter()
		{
			anim.SetTrigger("EnterTrigger");
			// Restarting the coroutine means repeated Enter calls give a single ShowTalkPanel
			// dispatch, two seconds after the last call. Stopping by name works because it is also
			// started by name.
			StopCoroutine("ShowTalkPanel");
			StartCoroutine("ShowTalkPanel");
		}

		IEnumerator ShowTalkPanel()
		{
			yield return new WaitForSeconds(2);
			Singleton<EventDispatcher>.Instance.Dispatch("ShowTalkPanel", null);
		}
		#endregion

		#region 游戏主界面动画

		/// <summary>
		/// Plays the first show variant (IsShow1 false) and polls each frame until IsShow is
		/// cleared. It then waits 0.5 s and plays the second variant the same way. After a further
		/// 2 s it hands over to the ShowRepeat cycle.
		/// </summary>
		IEnumerator Show()
        {
            anim.SetBool("IsShow1", false);
            IsShow = true;
            while (IsShow)
            {
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(0.5f);
            anim.SetBool("IsShow1", true);
            IsShow = true;
            while (IsShow)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(2);
            ShowRepeat();
        }

		void ShowRepeat()
		{
			// Integer Range(1, 3) returns 1 or 2, so each repeat picks either variant with equal
			// chance.
			anim.SetBool("IsShow1", UnityEngine.Random.Range(1, 3) == 1);
            IsShow = true;
			StopCoroutine("ShowAnimRepeatIE");
			StartCoroutine("ShowAnimRepeatIE");
        }

		/// <summary>
		/// Waits until IsShow is cleared, then 2 s, then calls ShowRepeat, which restarts this
		/// coroutine; the cycle runs until the coroutine is stopped.
		/// </summary>
		IEnumerator ShowAnimRepeatIE()
		{
			while (IsShow)
			{
                yield return new WaitForEndOfFrame();
            }
			yield return new WaitForSeconds(2);
			ShowRepeat();
        }

		#endregion

		#region 随机第二种奔跑方式
		public void RandomShow()
        {
            // A nonzero ShowType means a show is still playing. AnimatorStateCallBack sets it back
            // to 0 on state exit, which lets this call pick again.
            if (anim.GetInteger("ShowType") > 0)
                return;
            // Picks 1, 2 or 3; integer Range excludes the upper bound.
            int index = UnityEngine.Random.Range(1, 4);
            if (lastShow > 0)
            {
                if (index == lastShow)
                {
                    // Remaps a repeat so it differs from lastShow: 1 becomes 2/3 = 0 and then 3; 2
                    // becomes 3/3 = 1; 3 becomes 4/3 = 1.
                    index = (index + 1) / 3;
                    index = (index == 0) ? 3 : index;
                }
            }

            anim.SetInteger("ShowType", index);
            lastShow = index;
        }

		public void ShowNow()
		{
			anim.SetTrigger("ShowNowTrigger");
        }
		#endregion

		#region 复活动画

		public void RebornUpToRoad()
        {
            // IsRebornUpToRoad stays true until RebornDownToRoad clears it and fires the return
            // trigger.
            anim.SetBool("IsRebornUpToRoad", true);
        }

        public void RebornDownToRoad()
        {
            anim.SetBool("IsRebornUpToRoad", false);
            anim.SetTrigger("RebornDownToRoadTrigger");
        }

        #endregion

		public void Jump()
		{
			anim.SetTrigger("Jump1Trigger");
		}

        public void ResetDrop()
        {
            anim.ResetTrigger("DropTrigger");
        }

		public void Drop()
		{
			anim.SetTrigger("DropTrigger");
		}

		public void Drop2()
		{
			anim.SetTrigger("Drop2Trigger");
		}

		public void JumpTwice()
		{

			anim.SetTrigger("Jump2Trigger");
		}

		public void Behit()
		{
			anim.SetTrigger("BehitTrigger");
        }

        public void Lose()
        {
            anim.SetTrigger("LoseTrigger");
        }

		public void Win()
		{
			anim.SetTrigger("WinTrigger");
		}

		#region 弹簧
		/// <summary>
		/// 设置弹簧状态
		/// </summary>
		/// <param name="state">If set to <c>true</c> state.</param>
		public void SetSpringState(bool state)
		{
			anim.SetBool("IsSpring", state);
		}
		
		public void SpringForward(float useTime)
		{
			// Scales playback so a clip with a base length of 0.833 s finishes in useTime. For
			// example, useTime 0.5 gives speed 1.666. The speed stays on the whole Animator until
			// SetSpeed is called again.
			float baseLength = 0.833f;

			SetSpeed(baseLength / useTime);

			anim.SetTrigger("SprForwardTrigger");
		}

		public void SpringSide(float useTime)
		{
			// Same scaling with a 0.667 s base; useTime 1 gives speed 0.667.
			float baseLength = 0.667f;

			SetSpeed(baseLength / useTime);
			anim.SetTrigger("SprSideTrigger");
		}

		public void SpringPersistent(float useTime)
		{
			// Same scaling with a 0.167 s base; useTime 0.167 keeps speed 1.
			float baseLength = 0.167f;
			SetSpeed(baseLength / useTime);
			anim.SetTrigger("SprPersistentTrigger");
		}
		#endregion

		#region 攻击

		public void Attack()
		{
#region 小行星消灭攻击

            // In enlarged space, if the first queued item has more than 1 HP, the enlarge attack
            // plays and the combo is skipped. At 1 HP, or with an empty list, the normal combo
            // runs.
            if (MonoSingletonBase<GameInfo>.Instance.isEnlargeSpace && EnlargeSpaceCheck.Instance.ssiList.Count > 0)
            {
                if(EnlargeSpaceCheck.Instance.ssiList[0].HP>1)
                {
                    anim.SetTrigger("EnlargeAttackTrigger");
                    return;
                }
            }

#endregion

            // A new press cancels the delayed reset scheduled by the handlers, so the combo moves
            // on to the next step instead of falling back to the first.
            CancelInvoke("ResetAttackState");

            // attackState is the step the Animator last entered, so each branch fires the trigger
            // for the following step. In Attack3 no trigger is set at all.
            if (attackState == AttackState.NoneAttack)
            {
                if(MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsLeidianFuti == true)
                {
                    anim.SetTrigger("LeidianTrigger");
                }
                else
                {
                    anim.SetTrigger("Attack1Trigger");
                }
            }
            else if (attackState == AttackState.Attack1)
            {
                if (MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsLeidianFuti == true)
                {
                    anim.SetTrigger("Leidian2Trigger");
                }
                else
                {
                    anim.SetTrigger("Attack2Trigger");
                }
            }
            else if (attackState == AttackState.Attack2)
            {
                if(MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsLeidianFuti == true)
                {
                    // In lightning mode the chain has two steps. After the second, it resets and
                    // starts again with the first lightning attack.
                    ResetAttackState();
                    anim.SetTrigger("LeidianTrigger");
                }
                else
                {
                    anim.SetTrigger("Attack3Trigger");
                }
            }
        }

        public void ResetAttackState()
        {
            attackState = AttackState.NoneAttack;
        }
		#endregion

		#region 闪电拳

		public void LeidianActivate()
		{
			anim.SetTrigger("LeidianActivateTrigger");
		}

		#endregion

        /// <summary>
        /// Receives the short name hash of every state entered and compares it with
        /// AnimatorNameDefine. Entering an attack state records the combo step and starts its
        /// effects and sound. Entering any other state ends the attack and settles the combo.
        /// </summary>
        public void MotionEnterHandler(int shortNameHash)
        {
			if (shortNameHash == AnimatorNameDefine.Attack1State)
			{
				attackState = AttackState.Attack1;
				RoleController.Instance.isAttacking = true;
				RoleController.Instance.PlayAttack1Particle();
				AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack1);
			}
			else if (shortNameHash == AnimatorNameDefine.Attack2State)
			{
				attackState = AttackState.Attack2;
				RoleController.Instance.isAttacking = true;
				RoleController.Instance.PlayAttack2Particle();
				AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack2);
			}
			else if (shortNameHash == AnimatorNameDefine.Attack3State)
			{
				attackState = AttackState.Attack3;
                RoleController.Instance.isAttacking = true;
                RoleController.Instance.PlayAttack3Particle();
				AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack3);
				AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack3_Exert);
				// With the attack3 buff and at least one queued monster, the third hit also
				// launches the kill helper sweep: 4 units in 0.3 s.
				if (MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_attack3_buff))
				{
					if (MonsterCheck.Instance.monsterList.Count > 0)
						KillHelperCheck.Instance.KillHelperTrriger(0.3f,4);
				}
			}
			else if (shortNameHash == AnimatorNameDefine.LeidianAttack1)
			{
				attackState = AttackState.Attack1;
                RoleController.Instance.roleSkill.LiedianAttackEffect();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack1);
			}
			else if (shortNameHash == AnimatorNameDefine.LeidianAttack2)
			{
				attackState = AttackState.Attack2;
                RoleController.Instance.roleSkill.LiedianAttackEffect();
                AudioManger.Instance.PlaySound(AudioManger.SoundName.G_Attack2);
			}
			else
			{
                if (RoleController.Instance != null)
                {
                    RoleController.Instance.isAttacking = false;
                }
				//结束
				if (attackState == AttackState.Attack3)
				{
					ResetAttackState();
				}
                else if (MonoSingletonBase<GameInfo>.Instance.RoleInfo != null && MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsLeidianFuti && attackState == AttackState.Attack2)
                {
                    ResetAttackState();
                }
				else if (attackState !=  AttackState.NoneAttack)
				{
					Invoke("ResetAttackState", 0.5f);
				}
			}
        }

        /// <summary>
        /// Applies the same settling as the non-attack branch above, but only when an attack state
        /// itself is exited. Plain attacks end at Attack3; lightning attacks end at Attack2.
        /// </summary>
        public void MotionExitHandler(int shortNameHash)
        {
			if (shortNameHash == AnimatorNameDefine.Attack1State || shortNameHash == AnimatorNameDefine.Attack2State || shortNameHash == AnimatorNameDefine.Attack3State)
			{
                if (RoleController.Instance != null)
                {
                    RoleController.Instance.isAttacking = false;
                }
				//结束
				if (attackState == AttackState.Attack3)
				{
					ResetAttackState();
				}
				else if (attackState != AttackState.NoneAttack)
				{
					Invoke("ResetAttackState", 0.5f);
				}
			}
			else if (shortNameHash == AnimatorNameDefine.LeidianAttack1 || shortNameHash == AnimatorNameDefine.LeidianAttack2)
			{
                if (RoleController.Instance != null)
                {
                    RoleController.Instance.isAttacking = false;
                }
				//结束
				if (attackState == AttackState.Attack2)
				{
					ResetAttackState();
				}
				else if (attackState != AttackState.NoneAttack)
				{
					Invoke("ResetAttackState", 0.5f);
				}
			}
			
        }

		/// <summary>
		/// Sets playback speed for the whole Animator; the spring methods use it to fit clips to a
		/// duration.
		/// </summary>
		public void SetSpeed(float speed)
		{
			anim.speed = speed;
		}

		/// <summary>
		///  重置字符值
		/// </summary>
		/// <returns>The float value.</returns>
		/// <param name="key">动画器参数.</param>
		/// <param name="value">Value.</param>
		/// <param name="time">Time.</param>
		IEnumerator ResetFloatValue(string key, float value, float time)
		{
			// Counts down by the frame delta and applies the value on the first frame after
			// reaching zero. A time of 0 or less applies it at once, without yielding.
			while (time > 0)
			{
				time -= Time.deltaTime;
				yield return 0;
			}
			anim.SetFloat(key, value);
		}


		/// <summary>
		///  重置字符值
		/// </summary>
		/// <returns>The float value.</returns>
		/// <param name="key">动画器参数.</param>
		/// <param name="value">true/false .</param>
		/// <param name="time">Time.</param>
		IEnumerator ResetBoolValue(string key, bool value, float time)
		{
			// Same countdown as ResetFloatValue, for a bool parameter.
			while (time > 0)
			{
				time -= Time.deltaTime;
				yield return 0;
			}
			anim.SetBool(key, value);
		}
		
	}

	/// <summary>
	/// Hashes of Animator state names, matched against AnimatorStateInfo.shortNameHash in the
	/// handlers; each must equal a state name in the controller.
	/// </summary>
	public class AnimatorNameDefine
	{
		public static readonly int RunState = Animator.StringToHash("Run");
		public static readonly int Attack1State = Animator.StringToHash("Attack1");
		public static readonly int Attack2State = Animator.StringToHash("Attack2");
		public static readonly int Attack3State = Animator.StringToHash("Attack3");
		public static readonly int LeidianAttack1 = Animator.StringToHash("LeidianAttack");
		public static readonly int LeidianAttack2 = Animator.StringToHash("LeidianAttack2");

	}
}
