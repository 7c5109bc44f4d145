/*
 * On pickup, runs the base pickup and adds the prop score bonus to the current score, showing it
 * with zero coins. It then plays the restore particle and heals one HP.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 吃到血量道具
    /// </summary>
    public class BloodProp : PropsBase
    {
        public override void GetItem()
        {
            base.GetItem();

            // The cast drops any fractional part of the bonus.
            int bonusScore = (int)MonoSingletonBase<GameInfo>.Instance.PropertyAdd.GetPropertyAdd(PropertyAddType.Playing_score_prop);
            MonoSingletonBase<GameInfo>.Instance.AccountCheck.CurScore += bonusScore;
            GameUIControl.Instance.ShowScoreAndCoin(bonusScore, 0);

            RoleController.Instance.PlayRestorePowerParticle();
            int propHp = 1;
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurHp += propHp;
        }

    }
}
