/*
 * Skill effects that read the run's PropertyAdd and act through the RoleController singleton: an
 * effect played 1.5 units in front of the role, and a chance-based heal when the role treads on a
 * monster.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 角色技能效果
    /// </summary>
    public class RoleSkill
    {
        /// <summary> 雷电拳命中：在角色前方播放闪电特效 </summary>
        public void LiedianAttackEffect()
        {
            ItemEffect.Instance.PlayItemEffect(RoleController.Instance.transform.position + new Vector3(1.5f, 0, 0), "JN_leidianquan", 0f);
        }

        /// <summary>
        /// 踩怪回血：有 Playing_hp_tread 加成时，按它的百分比（加上 Playing_hp_tread_add20 的百分比）的几率
        /// 回复它的数值那么多血，并播放回复特效
        /// </summary>
        public void TreadMonsRecoverHpCheck()
        {
            PropertyAdd add = GameInfo.Instance.PropertyAdd;
            if (!add.GetFixedAddEnabled(PropertyAddType.Playing_hp_tread))
            {
                return;
            }
            // The two percentages add up; for example, 0.2 and 0.2 give 0.4, so about 40% of
            // treads pass the Random.value check and heal by the fixed Playing_hp_tread value.
            float rate = add.GetPercentAdd(PropertyAddType.Playing_hp_tread) + add.GetPercentAdd(PropertyAddType.Playing_hp_tread_add20);
            if (Random.value < rate)
            {
                GameInfo.Instance.RoleInfo.CurHp += add.GetPropertyAdd(PropertyAddType.Playing_hp_tread);
                RoleController.Instance.PlayRestorePowerParticle();
            }
        }
    }
}
