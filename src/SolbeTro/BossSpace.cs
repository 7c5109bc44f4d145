/*
 * On boss death, drops coins and items in front of the role. After a delay it clears the
 * boss-space flag and raises the exit event.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// boss空间：boss被打死后掉落战利品，exitDelay 秒后离开空间，所有掉落物飞回角色
    /// </summary>
    public class BossSpace : MonoSingletonBase<BossSpace>
    {
        /// <summary> 离开boss空间、收回掉落物时发出 </summary>
        public event Action ExitSpaceGetDropItemsAction;

        public float exitDelay = 2f;
        /// <summary> boss掉落的金币、银币和物品 </summary>
        public int bossGoldCount = 5, bossSilverCount = 10;
        public int[] bossDropItemIds = new int[0];
        /// <summary> boss在角色前方的位置 </summary>
        public Vector3 bossOffset = new Vector3(5.8f, 0, 0);

        public void BossBeKilled()
        {
            DropItemMgr.Instance.Drop(RoleController.Instance.transform.position + bossOffset, bossGoldCount, bossSilverCount, bossDropItemIds);
            // Stopping first means a second kill within the delay restarts the countdown instead
            // of running two. Starting by string is what lets StopCoroutine find it by name.
            StopCoroutine("ExitSpaceIE");
            StartCoroutine("ExitSpaceIE");
        }

        IEnumerator ExitSpaceIE()
        {
            yield return new WaitForSeconds(exitDelay);
            // The flag is cleared before the event fires, so listeners already see the space as
            // left.
            GameInfo.Instance.isBossSpace = false;
            if (ExitSpaceGetDropItemsAction != null)
            {
                ExitSpaceGetDropItemsAction();
            }
        }
    }
}
