/*
 * Moves a box trigger ahead of the role to kill monsters and break obstacles in its path.
 * KillHelperTrriger runs a one-shot sweep along world X that ends in Reset. PersistentKillTrriger
 * instead parks the box ahead of the role with no end, so it stays active until Reset. Overlaps
 * count only while KillHelperState is true, and monster kills also leave MonsterCheck's queue and
 * extend its perfect streak.
 */
using UnityEngine;
using DG.Tweening;
using CustomET;

namespace SolbeTro
{
    public class KillHelperCheck : MonoBehaviour
    {
        public static KillHelperCheck Instance;

        Transform roleTran;
        BoxCollider killCollider;
        [HideInInspector]
        public bool KillHelperState = false;

        /// <summary>
        /// 触发
        /// </summary>
        /// <param name="killDistance">移动距离</param>
        /// <param name="colliderSize">碰撞体大小</param>
        /// <param name="followRole">是否跟随角色移动</param>
        public void KillHelperTrriger(float killDuration = 0.3f, float killDistance = 4, Vector3 colliderSize = default(Vector3), bool followRole = false)
        {
            roleTran = RoleController.Instance.transform;
            KillHelperState = true;
            // A zero size (the default) selects 0.3 x 1.5 x 1.5, so an actual zero size cannot be
            // requested.
            if (colliderSize == default(Vector3))
            {
                killCollider.size = new Vector3(0.3f, 1.5f, 1.5f);
            }
            else
            {
                killCollider.size = colliderSize;
            }
            // Parenting and then zeroing the local position snaps the box to the role's origin.
            // Unless followRole is set, it is then unparented, so the sweep moves in world space
            // independent of the role.
            transform.SetParent(roleTran);
            transform.localPosition = Vector3.zero;
            if (!followRole)
            {
                transform.SetParent(null);
            }
            // Kills any earlier tween on this transform without completing it, so a new trigger
            // restarts the sweep and the old OnComplete does not run.
            DOTween.Kill(transform, false);
            // With the defaults, the box travels from the role's x to x + 4 over 0.3 s; Reset then
            // returns it and turns it off.
            transform.DOMoveX(roleTran.position.x + killDistance, killDuration).OnComplete(() =>
            {
                Reset();
            });
        }

        /// <summary>
        /// 持续无限击杀
        /// </summary>
        /// <param name="killDistance"></param>
        /// <param name="colliderSize"></param>
        public void PersistentKillTrriger(float killDistance = 1.5f, Vector3 colliderSize = default(Vector3))
        {
            roleTran = RoleController.Instance.transform;
            KillHelperState = true;
            if (colliderSize == default(Vector3))
            {
                killCollider.size = new Vector3(0.3f, 1.5f, 1.5f);
            }
            else
            {
                killCollider.size = colliderSize;
            }
            // The box stays a child of the role and gets no completion callback. After moving 1.5
            // units ahead in 0.2 s, it rides along with the role and keeps killing until Reset.
            transform.SetParent(roleTran);
            transform.localPosition = Vector3.zero;
            DOTween.Kill(transform, false);
            transform.DOMoveX(roleTran.position.x + killDistance, 0.2f);
        }


        void Awake()
        {
            Instance = this;
            killCollider = GetComponent<BoxCollider>();
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Item"))
            {
                if (KillHelperState)
                {
                    ObstacleBase obstacle;
                    // A monster is looked for only after an ObstacleBase is found, so only objects
                    // with both get the monster path; other obstacles get FinalHit.
                    if ((obstacle = col.transform.FindComponentInParents<ObstacleBase>()) != null)
                    {
                        MonsterObs monsterObs;
                        if ((monsterObs = col.transform.FindComponentInParents<MonsterObs>()) != null)
                        {
                            monsterObs.isHelperKilled = true;
                            monsterObs.BeKill();
                            MonsterBeAttack(monsterObs);
                        }
                        else
                        {
                            obstacle.FinalHit();
                        }
                    }
                }
            }
        }

        void MonsterBeAttack(MonsterObs monster)
        {
            MonsterCheck.Instance.RemoveMonsterFromList(monster);
            // The streak grows while it is at most maxPrefectTime, so it can reach maxPrefectTime
            // + 1 (1000 becomes 1001) and stops there.
            if (MonsterCheck.Instance.prefectTime <= MonsterCheck.Instance.maxPrefectTime)
            {
                MonsterCheck.Instance.prefectTime++;
            }
            monster.SuccessKillAddValue();
        }

        /// <summary>
        /// Turns the helper off, stops any running tween, and parks the box at the role's origin as
        /// a child.
        /// </summary>
        public void Reset()
        {
            KillHelperState = false;
            transform.SetParent(RoleController.Instance.transform);
            transform.localPosition = Vector3.zero;
            DOTween.Kill(transform, false);
        }
    }
}
