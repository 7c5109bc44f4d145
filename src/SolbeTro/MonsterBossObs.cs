/*
 * Boss that trails the role along x, cycles through move and show animations on a timer, and loses
 * health when an inactive monster tagged Item touches it. Init links the animator's callbacks,
 * sets health from the level data or to 1000, and shows the health bar. Each hit lowers health by
 * the role's attack; reaching zero hides the bar, despawns the boss, awards score and tells
 * BossSpace. The game's pause event sets the animation speed to 0 or 1.
 */
using CustomET;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
    public class MonsterBossObs : MonoBehaviour
    {
        private Vector3 posDelta = new Vector3(5.8f, 0, 0);
        private Vector3 followSpeed = new Vector3(6, 0, 0);
        public int Show2AnimPlayTimes;
        public MonsBossAnim monsBossAnimator;
        private MonsBossAnimCallBack[] states;
        private float curHp;
        private float maxHp;
        private Vector3 curPos;

        /// <summary>
        /// Each physics step moves x part of the way toward a point 5.8 units beyond the role in x.
        /// At a 0.02 s step the fraction is 6 × 0.02 = 0.12, so a 10 unit gap shrinks to 8.8. The
        /// boss holds still while the role is stopped or staying, or while the game is paused.
        /// </summary>
        void FixedUpdate()
        {
            if (RoleController.Instance.isStopRun || MonoSingletonBase<GameInfo>.Instance.IsPause || RoleController.Instance.isStay)
                return;
            Vector3 targetPos = RoleController.Instance.transform.position + posDelta;
            curPos = transform.position;
            curPos.x = Mathf.Lerp(curPos.x, targetPos.x, followSpeed.x * Time.fixedDeltaTime);
            transform.position = curPos;
        }

        private void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PauseEvent;
        }

        private void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PauseEvent;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Item")
            {
                var monsObs = other.transform.FindComponentInParents<MonsterObs>();
                // Marking the monster active after the hit means each monster damages the boss
                // only once.
                if (monsObs != null && !monsObs.isActive)
                {
                    BeAttack();
                    monsObs.isActive = true;
                }
            }
        }

        public void Init()
        {
            gameObject.SetActive(true);
            transform.localScale = Vector3.one;
            states = monsBossAnimator.GetComponent<Animator>().GetBehaviours<MonsBossAnimCallBack>();
            for (int i = 0; i < states.Length; i++)
            {
                states[i].monsBoss = this;
            }
            ChangeAnim();
            // In a common fight the maximum is the first '|'-separated value of the level's
            // Monster3 entry; any other fight type uses 1000.
            maxHp = GlobalVarMgr.CurFightType == FightType.common ? CustomET.ExtensionTool.ToArray<float>(MonoSingletonBase<ContextMgr>.Instance.SelectLevel.CurLevel.Monster3,'|')[0] : 1000;
            curHp = maxHp;
            GameUIControl.Instance.ShowBossHp(true, (int)(curHp), (int)(curHp / 100 * 1.5f));
            GameUIControl.Instance.SetBossHp((int)(curHp));
        }

        void ChangeAnim()
        {
            StopCoroutine("ChangeAnimIE");
            StartCoroutine("ChangeAnimIE");
        }

        System.Collections.IEnumerator ChangeAnimIE()
        {
            MoveForward();
            float duration = Random.Range(1.0f, 2.0f);
            yield return new WaitForSeconds(duration);
            // Random.Range with ints excludes the upper bound, so this is 1 or 2. That gives a
            // one-in-two chance of moving back, and Show gets type 1 or 2.
            if (Random.Range(1, 3) == 2)
            {
                MoveBack();
            }
            Show(Random.Range(1, 3));
            duration = Random.Range(3.0f, 5.0f);
            yield return new WaitForSeconds(duration);
            ChangeAnim();
        }

        public void BeAttack()
        {
            monsBossAnimator.Behit();
            curHp -= MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurAtk;
            AudioManger.Instance.PlaySound(AudioManger.SoundName.Mons_Boss_BeHurt);
            if (curHp <= 0f)
            {
                BossDie();
            }
			// Plays once, on the hit that takes health from above half to at or below it. With max
			// 1000 and attack 100, going from 550 to 450 qualifies because 450 > 400, but going
			// from 450 to 350 does not.
			if (curHp <= 0.5 * maxHp && curHp > 0.5 * maxHp - MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurAtk)
			{
				AudioManger.Instance.PlaySound(AudioManger.SoundName.Dub_Girl2);
			}
            GameUIControl.Instance.SetBossHp((int)(curHp));
        }

        void BossDie()
        {
            GameUIControl.Instance.ShowBossHp(false, 0, 0);
            SpawnPool pool = PoolManager.Pools["ItemsPool"];
            if(pool != null)
                pool.Despawn(transform);
            AudioManger.Instance.PlaySound(AudioManger.SoundName.Dub_laud3);
			MonoSingletonBase<GameInfo>.Instance.MissionCheck.KillBossCounts++;
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += MonsterModel.Instance.GetMonsScore((int)MonsterModel.MonsterType.Boss);
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.KillMonsScore += MonsterModel.Instance.GetMonsScore((int)MonsterModel.MonsterType.Boss);
            BossSpace.Instance.BossBeKilled();
        }

        public void MoveForward()
        {
            monsBossAnimator.MoveForward();
        }

        public void MoveBack()
        {
            monsBossAnimator.MoveBack();
        }

        public void Show(int type)
        {
            monsBossAnimator.Show(type);
        }

        void PauseEvent(bool isPause)
        {
            monsBossAnimator.SetSpeed(isPause ? 0 : 1);
        }
    }
}
