/*
 * Routes trigger entries from the role's hit zones to the item that was touched. Only colliders
 * tagged Item are handled. A collider under an ItemTrrigerPoint is consumed by that point and
 * never reaches item handling, in any zone. Otherwise the owning ItemBase is found among the
 * parents, and the zone type picks the call: pickup or shield knock-away, obstacle find or attack
 * reactions, a monster great jump, or a tread. On exit, only the Get zone reports leaving a
 * trigger point.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 角色身上的触发区，colliderType 说明是哪一个：碰到、发现、攻击、大跳、踩踏。
    /// 进入的 Item 碰撞器交给它所属的物品；触发点（ItemTrrigerPoint）只由碰到区触发。
    /// </summary>
    public class RoleColliderCheck : MonoBehaviour
    {
        public enum ColliderType
        {
            Get,
            Find,
            Attack,
            Great,
            Tread,
        }

        public ColliderType colliderType;

        void OnTriggerEnter(Collider col)
        {
            if (!col.CompareTag("Item"))
            {
                return;
            }
            // Checked before ItemBase, so an item under a trigger point is never picked up through
            // this script.
            ItemTrrigerPoint point = col.transform.GetComponentInParent<ItemTrrigerPoint>();
            if (point != null)
            {
                if (colliderType == ColliderType.Get)
                {
                    point.TrrigerEnter();
                }
                // Returns for every zone, so the other zones entering a trigger point do nothing.
                return;
            }
            ItemBase item = col.transform.GetComponentInParent<ItemBase>();
            if (item == null)
            {
                return;
            }
            // Null for items that are not obstacles; the Find, Attack and Tread zones then ignore
            // them.
            ObstacleBase obs = item as ObstacleBase;
            switch (colliderType)
            {
                case ColliderType.Get:
                    //有护盾时障碍被撞飞，否则吃到物品（障碍伤人）
                    if (obs != null && (RoleController.Instance.isShield || RoleController.Instance.isOneceShield))
                    {
                        obs.TouchPlayerShield();
                    }
                    else
                    {
                        item.GetItem();
                    }
                    break;
                case ColliderType.Find:
                    if (obs != null)
                    {
                        obs.FindCollider();
                    }
                    break;
                case ColliderType.Attack:
                    if (obs != null)
                    {
                        obs.AttackCollider();
                    }
                    break;
                case ColliderType.Great:
                    // Only MonsterObs items react to the great-jump zone.
                    if (item is MonsterObs)
                    {
                        ((MonsterObs)item).GetGreatCollider();
                    }
                    break;
                case ColliderType.Tread:
                    // Treading needs an obstacle that allows it through isCanTread.
                    if (obs != null && obs.isCanTread)
                    {
                        obs.BeTread();
                    }
                    break;
            }
        }

        void OnTriggerExit(Collider col)
        {
            ItemTrrigerPoint point = null;
            // Mirrors the enter rule, so only the Get zone reports leaving a trigger point.
            if (colliderType == ColliderType.Get && col.CompareTag("Item") && (point = col.transform.GetComponentInParent<ItemTrrigerPoint>()) != null)
            {
                point.TrrigerExit();
            }
        }
    }
}
