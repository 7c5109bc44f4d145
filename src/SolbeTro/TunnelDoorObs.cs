/*
 * A tunnel door that reacts only while the tunnel property is enabled. Then it runs the base
 * pickup and removes itself: it despawns to ItemsPool if that pool spawned it, and otherwise just
 * deactivates. Its Init is empty, so none of the base reset runs.
 */
using UnityEngine;
using PathologicalGames;

namespace SolbeTro
{
    public class TunnelDoorObs : ObstacleBase
    {
        public override void Init()
        {
        }

        public override void GetItem()
        {
            if (!MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetFixedAddEnabled(PropertyAddType.Playing_tunnel))
            {
                return;
            }

            base.GetItem();

            if (gameObject.activeInHierarchy)
            {
                if (pool == null)
                {
                    // Falls back to the ItemsPool pool when none was assigned.
                    pool = PoolManager.Pools["ItemsPool"];
                }

                if (pool.IsSpawned(transform))
                {
                    pool.Despawn(transform);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
