/*
 * Adds nothing to ItemAnimatorBase: Init and GetItem only call the base versions.
 */
using UnityEngine;
/// <summary>
/// 吃到装饰物
/// </summary>
namespace SolbeTro
{
    public class OrnamentFlower : ItemAnimatorBase
    {
        public override void Init()
        {
            base.Init();
        }

        public override void GetItem()
        {
            base.GetItem();
        }
    }
}
