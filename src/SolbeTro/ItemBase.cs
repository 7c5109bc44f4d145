/*
 * Base for track items. Subclasses override Init to reset and GetItem to react to contact, and
 * call Despawn to leave the track.
 */
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 赛道上物品（障碍、怪物、道具、装饰）的基类。Init 在物品摆上赛道时重置它（并记下 ItemsPool），
    /// GetItem 在角色碰到它时调用。
    /// </summary>
    public class ItemBase : MonoBehaviour
    {
        /// <summary> Item表中的id，0 表示使用 Inspector 中的数值 </summary>
        public int itemDataId;
        /// <summary> MonsterData表中的id（攻击力、分数） </summary>
        public int propertyId;
        [HideInInspector]
        public SpawnPool pool;
        [HideInInspector]
        public AssetType assetType;

        public virtual void Init()
        {
            // Overrides should call base.Init so the pool reference is found.
            FindPool();
        }

        public virtual void GetItem()
        {
        }

        /// <summary>
        /// 由 ItemsPool 生成的回收到池中，其余的隐藏
        /// </summary>
        protected void Despawn()
        {
            FindPool();
            // An object the pool did not spawn takes the deactivate path instead.
            if (pool != null && pool.IsSpawned(transform))
            {
                pool.Despawn(transform);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        private void FindPool()
        {
            // Cached after the first hit; while ItemsPool does not exist, later calls keep trying.
            if (pool == null && PoolManager.Pools.ContainsKey("ItemsPool"))
            {
                pool = PoolManager.Pools["ItemsPool"];
            }
        }
    }
}
