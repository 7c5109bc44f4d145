/*
 * Queues the monsters inside the role's kill colliders, which MonsterColliderCheck adds and
 * removes, and resolves them when AttackMonster or TreadMonster is called. Each resolution either
 * damages a monster or kills it. Kills update two streaks: prefectTime for consecutive perfect
 * kills, and normalDoubleKill for consecutive normal kills, which drives a voice line.
 * ResetNormalKillColCheck regrows the NormakKill box with tweens that the pause event pauses and
 * resumes through their shared id.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using CustomET;

namespace SolbeTro
{
    public class MonsterCheck : MonoBehaviour
    {
		/// <summary>
		/// Perfect kill streak. Perfect kills and the kill helper raise it; a surviving hit, or a
		/// normal kill outside boss space, resets it to 0.
		/// </summary>
		public int prefectTime = 0;
        public int normalDoubleKill = 0;
		public int maxPrefectTime = 1000;

		public static MonsterCheck Instance = null;

		public List<MonsterObs> monsterList = new List<MonsterObs>();

		void Awake()
		{
			Instance = this;
		}

        void Start()
        {
            MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatInBossSpaceEvent += DealPerfectDefeatCounts;
        }

        void OnEnable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent += PuaseEvent;
        }

        void OnDisable()
        {
            MonoSingletonBase<GameInfo>.Instance.IsPauseChangeEvent -= PuaseEvent;
        }

        void PuaseEvent(bool ispuase)
        {
            if (ispuase)
            {
                DOTween.Pause("SetNormalCol");
            }
            else
            {
                DOTween.Play("SetNormalCol");
            }
        }


		public void ResetNormalKillColCheck(Vector3 center = default(Vector3), Vector3 size = default(Vector3))
        {
            // Zero vectors (the defaults) select the standard box: center (0.9, -0.77, 0) and size
            // (1.8, 1.516, 0.4).
            if (center == default(Vector3))
            {
                center = new Vector3(0.9f, -0.77f, 0f);
            }
            if (size == default(Vector3))
            {
                size = new Vector3(1.8f, 1.516f, 0.4f);
            }
            BoxCollider col = transform.FindChildByName("NormakKill").GetComponent<BoxCollider>();
            // The box starts with zero x center and zero x size, then both grow to the target over
            // 0.1 s. With the defaults, center x goes from 0 to 0.9 and size x from 0 to 1.8, so
            // the box grows forward from the role.
            col.center = new Vector3(0, center.y, center.z);
            col.size = new Vector3(0, size.y, size.z);

            // Monsters queued while the old box was in place are dropped.
            monsterList.Clear();

            float centerx = col.center.x;
            float sizex = col.size.x;
            DOTween.To(()=>
            {
                return centerx;
            }, x =>
            {
                centerx = x;
            }, center.x, 0.1f).OnUpdate(()=>
            {
                col.center = new Vector3(centerx, center.y, center.z);
            }).SetId("SetNormalCol");

            DOTween.To(()=>
            {
                return sizex;
            }, x =>
            {
                sizex = x;
            }, size.x, 0.1f).OnUpdate(()=>
            {
                col.size = new Vector3(sizex, size.y, size.z);
            }).SetId("SetNormalCol");
        }

		public void AddMonsterToKill(MonsterObs monster)
        {
			if (!monsterList.Contains(monster))
            {
				monsterList.Add(monster);
			}
        }

		public void RemoveMonsterFromList(MonsterObs monster)
		{
			if (monsterList.Contains(monster))
            {
				monsterList.Remove(monster);
			}
        }

		public void AttackMonster()
        {

            // Walks from the end because DealMonster removes entries. Clearing afterwards means
            // each call hits a monster at most once; a survivor is queued again only by a new
            // trigger enter.
            for (int i = monsterList.Count - 1; i >= 0; i--)
            {
                CheckHp(monsterList[i]);
			}
            monsterList.Clear();
        }

		/// <summary>
		/// Resolves only monsters flagged isTreadMons; the others stay queued.
		/// </summary>
		public void TreadMonster()
		{
			for (int i = monsterList.Count - 1; i >= 0; i--)
			{
				if(monsterList[i].isTreadMons)
				{
					DealMonster(monsterList[i]);
				}
			}
		}

        void CheckHp(MonsterObs monster)
        {
			// Damage is the role's current attack. A monster survives only if its HP stays above 0
			// and lightning mode is off. For example, HP 3 and attack 2 leaves 1, which counts as
			// a hit and breaks the perfect streak. In lightning mode any hit kills.
			monster.MonsHP -= MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurAtk;
			if (monster.MonsHP > 0 && !MonoSingletonBase<GameInfo>.Instance.RoleInfo.IsLeidianFuti)
            {
				monster.BeAttack();
				prefectTime = 0;
            }
            else
            {
				DealMonster(monster);
            }
        }

        void DealMonster(MonsterObs monster)
        {
			// Removed first, so a monster is never resolved twice, even when BeKill reports None.
			RemoveMonsterFromList(monster);
			switch (monster.BeKill())
			{
				case KillType.Prefect:
					if (!monster.isTreadMons)
					{
                        CameraFollow.instace.Shake(0.06f);
					}

					// Perfect kills raise the streak and the mission counter only outside boss
					// space, with the same cap as in KillHelperCheck.
					if (prefectTime <= maxPrefectTime && !MonoSingletonBase<GameInfo>.Instance.isBossSpace)
					{
						prefectTime++;
						MonoSingletonBase<GameInfo>.Instance.MissionCheck.PerfectDefeatCounts++;
						
					}
					normalDoubleKill = 0;
					monster.SuccessKillAddValue();

					break;
				case KillType.Normal:
                    if(!MonoSingletonBase<GameInfo>.Instance.isBossSpace)
					    prefectTime = 0;
					monster.SuccessKillAddValue();
                    // Consecutive normal kills count up, and every second one (2, 4, ...) plays
                    // the voice line; a perfect kill resets the count.
                    normalDoubleKill+=1;
                    if (normalDoubleKill % 2 == 0)
                        AudioManger.Instance.PlaySound(AudioManger.SoundName.Dub_Girl1);
					break;
				case KillType.None:
					break;

			}
        }

        void DealPerfectDefeatCounts(int counts)
        {
            // Plays the voice line only for boss space perfect counts 1, 3 and 5.
            if (counts % 2 == 1&&counts<7)
            {
                AudioManger.Instance.PlaySound(AudioManger.SoundName.Dub_Girl1);
            }
        }

    }
}
