/*
 * An item in the enlarged space that breaks after maxHP hits; Init, which SectionList calls when
 * it creates a section, refills HP.
 */
namespace SolbeTro
{
    /// <summary>
    /// 放大空间中要打几下才碎的物品（如小行星）
    /// </summary>
    public class SpecialSpaceItem : ItemBase
    {
        public int maxHP = 3;
        /// <summary> 剩余要打的次数 </summary>
        public int HP = 3;

        public override void Init()
        {
            base.Init();
            HP = maxHP;
        }

        /// <summary> 被打一下；打碎时离开攻击列表，播放爆点特效并回收 </summary>
        public void BeAttack()
        {
            // Hits after it has broken are ignored, so it is never removed or despawned twice.
            if (HP <= 0)
            {
                return;
            }
            HP--;
            if (HP > 0)
            {
                return;
            }
            if (EnlargeSpaceCheck.Instance != null)
            {
                EnlargeSpaceCheck.Instance.RemoveSSItemFromList(this);
            }
            ItemEffect.Instance.PlayItemEffect(transform.position, "Role_BaoDian", 0f);
            Despawn();
        }
    }
}
