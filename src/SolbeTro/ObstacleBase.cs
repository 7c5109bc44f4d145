/*
 * Obstacle item holding combat values and its despawn paths. Init reactivates every direct child,
 * sets isActive, and calls virtual SetData. By default SetData gives 1 HP and takes hurt from
 * MonsterModel by propertyId. TouchPlayerShield calls BeKill when the role has a shield. FinalHit
 * and Recycle return the object to the "ItemsPool" pool. AttackAway spins and flings the object,
 * then calls Recycle.
 */
using CustomET;
using DG.Tweening;
using UnityEngine;

namespace SolbeTro {
    /// <summary>
    /// 障碍物基类，负责存储障碍物攻击相关信息，如障碍物HP、可否踩踏反弹、自身伤害等，
    /// 以及这类障碍物被攻击后的处理方法，如破碎、动画等
    /// </summary>
    public class ObstacleBase : ItemBase {

        /// <summary> 顶部障碍造成的伤害，-1代表造成的伤害不消失 </summary>
        public int hurt;
        /// <summary> 障碍物最大生命 </summary>
        public int maxHP;
        /// <summary> 障碍物当前生命 </summary>
        public int curHP;
        /// <summary> 障碍物增加的mp ，-1代表增加的mp不消失</summary>
        public int addMp;
        /// <summary> 障碍物是否可以被踩 </summary>
        public bool isCanTread;
        /// <summary> 是否被monster碰过 </summary>
        [HideInInspector]
        public bool isTreadMons;
        /// <summary> 自身是否可对玩家造成伤害 </summary>
        public bool canHurtRole = true;
        /// <summary>
        /// Reset to true by Init. While false, TouchPlayerShield does nothing.
        /// </summary>
        public bool isActive = true;

        public virtual void FindCollider() {
        }

        public virtual void AttackCollider() {
        }

        /// <summary>
        /// 需重载
        /// </summary>
        public virtual void SetData() {
            // When itemDataId is 0, maxHP, curHP and hurt keep their earlier values.
            if (itemDataId == 0) {
                return;
            }
            maxHP = 1;
            curHP = maxHP;
            hurt = MonsterModel.Instance.GetMonsAtk(propertyId);
        }

        public override void Init() {
            base.Init();
            isActive = true;
            for (int i = 0, length = transform.childCount; i < length; i++) {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            SetData();
        }

        /// <summary>
        /// 炫星被击中时，看是否有护盾，如果有，触发杀死障碍物流程
        /// </summary>
        public virtual void TouchPlayerShield() {
            if (!isActive || !canHurtRole) {
                //碰撞消失中，或者自身不具备伤人条件，do nothing!
                return;
            }
            //角色受到攻击，先试试一次性护盾吧
            if (RoleController.Instance.isOneceShield) {
                //吃掉障碍物，霸王龙除外......
                BeKill();
                //暂时关闭护盾
                RoleController.Instance.EndOneceShield();
            } else if (RoleController.Instance.isShield) {
                //角色无敌，仅吃掉障碍物
                BeKill();
            }
        }

        public virtual KillType BeKill() {
            //反弹障碍,目前除单双头怪外，其余与障碍物碰撞反弹破坏时不进行其他操作
            return KillType.None;
        }

        public virtual void BeTread() {
            //被踩动作
        }

        /// <summary>
        /// Despawns only while active and only if the pool reports the transform as spawned. The
        /// pool is looked up on first use.
        /// </summary>
        public virtual void FinalHit() {
            if (gameObject.activeInHierarchy) {
                if (pool == null) {
                    pool = PathologicalGames.PoolManager.Pools["ItemsPool"];
                }
                if (pool.IsSpawned(transform)) {
                    pool.Despawn(transform);
                }
            }
        }
        /// <summary>
        /// Empty override, so getting an obstacle runs nothing from ItemBase.GetItem.
        /// </summary>
        public override void GetItem() { }

        public void AttackAway() {
            float sDelay = 0.1f;
            float sTime = 2;
            transform.DOKill();
            // Spins one full turn every 0.3 s without end, while moving 12 right and 4 to 10 up
            // over 2 s. Both start after 0.1 s. Recycle on completion kills the endless spin.
            transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 360), 0.3f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear).SetDelay(sDelay);
            transform.DOBlendableLocalMoveBy(new Vector3(12, 4 + 6 * Random.value, 0), sTime).SetDelay(sDelay).OnComplete(Recycle);
        }

        public void Recycle() {
            // Unlike FinalHit, there is no IsSpawned check. An object inactive in the hierarchy is
            // only deactivated.
            transform.DOKill();
            if (gameObject.activeInHierarchy) {
                if (pool == null) {
                    pool = PathologicalGames.PoolManager.Pools["ItemsPool"];
                }
                pool.Despawn(transform);
            } else {
                gameObject.SetActive(false);
            }

        }
    }
}
