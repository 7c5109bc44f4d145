/*
 * A decoration that springs open when touched. Init replays the reset animation and re-enables the
 * trigger collider. Pickup plays the open animation and disables that collider, so the decoration
 * reacts once per Init.
 */
using UnityEngine;
using CustomET;

/// <summary>
/// 吃到装饰物
/// </summary>
namespace SolbeTro
{
    public class OrnamentCaotai : ItemBase
    {
        public Animation CaotaiAni;
        public Transform AniTriggerCol;

        public override void Init()
        {
            base.Init();

            // Looked up once, then kept.
            if(CaotaiAni == null)
                CaotaiAni = GetComponentInChildren<Animation>();
            CaotaiAni.Play("reset");//播放回弹动画
            AniTriggerCol.gameObject.SetActive(true);
        }

        public override void GetItem()
        {
            base.GetItem();
            CaotaiAni.Play("tan");//播放弹开得动画
            AniTriggerCol.gameObject.SetActive(false);

        }
    }
}
