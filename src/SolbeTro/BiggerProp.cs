/*
 * On pickup, runs the base pickup and then adds one to the role's CurMp; Init only calls the base.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 吃到体型变大道具
    /// </summary>
    public class BiggerProp : PropsBase
    {
        public override void Init()
        {
            base.Init();
        }

        public override void GetItem()
        {
            base.GetItem();
            MonoSingletonBase<GameInfo>.Instance.RoleInfo.CurMp += 1;
        }

    }
}
