/*
 * Shows a reward panel by cloning a hidden template row once per reward and filling its Icon image
 * and Desc text. The long Show overload resolves icons from the item table, positions and
 * optionally animates the panel, and can schedule Hide. Hide destroys the clones and fires the
 * stored callback at most once.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    /// <summary>
    /// 获得奖励面板：每个奖励复制一份模板（子节点 Icon、Desc），关闭时执行一次 finishCallBack
    /// </summary>
    public class AwardsMono : UIBoxMono
    {
        /// <summary>
        /// 奖励模板（隐藏），复制到它的父节点下
        /// </summary>
        public GameObject awardItem;

        /// <summary>
        /// 面板关闭后执行一次
        /// </summary>
        public Action finishCallBack;

        private List<GameObject> items = new List<GameObject>();

        public void Show(List<int> itemIds, List<Sprite> icons, List<string> descs)
        {
            // Cancels a pending auto-hide from an earlier showing so it cannot close this one
            // early.
            CancelInvoke("Hide");
            base.Show();
            // Clones from a previous showing are destroyed before the new ones are added, so rows
            // never accumulate.
            ClearItems();
            // The three lists are read by the same index. itemIds only supplies the count, so
            // icons and descs must be at least as long.
            for (int i = 0; i < itemIds.Count; i++)
            {
                GameObject go = Instantiate(awardItem);
                // Passing false keeps the template's local layout instead of preserving its world
                // position under the new parent.
                go.transform.SetParent(awardItem.transform.parent, false);
                go.transform.Find("Icon").GetComponent<Image>().sprite = icons[i];
                go.transform.Find("Desc").GetComponent<Text>().text = descs[i];
                go.SetActive(true);
                items.Add(go);
            }
        }

        /// <summary>
        /// 图标按物品表取；面板从 startPos 移到 endPos，isPop 时弹出缩放，isAutoHide 时 showTime 秒后关闭
        /// </summary>
        public void Show(List<int> itemIds, List<int> iconIds, List<string> descs, Vector2 startPos, Vector2 endPos, bool isAutoHide, float showTime, Action callBack, bool isPop)
        {
            List<Sprite> icons = new List<Sprite>();
            foreach (int iconId in iconIds)
            {
                // Icons are looked up by iconIds, not itemIds, and each one needs an ItemConfig
                // row with an Icon column.
                icons.Add(ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[iconId]["Icon"]));
            }
            // Set before the inner Show, so a new callback replaces any pending one. The replaced
            // callback is dropped without running.
            finishCallBack = callBack;
            Show(itemIds, icons, descs);
            transform.localPosition = startPos;
            if (startPos != endPos)
            {
                transform.DOLocalMove(endPos, 0.3f);
            }
            if (isPop)
            {
                transform.localScale = Vector3.one * 0.1f;
                transform.DOScale(Vector3.one, 0.3f);
            }
            if (isAutoHide)
            {
                // Invoke by method name calls the override, so auto-hide also fires the callback.
                Invoke("Hide", showTime);
            }
        }

        /// <summary>
        /// 关闭面板并执行一次 finishCallBack
        /// </summary>
        public override void Hide()
        {
            CancelInvoke("Hide");
            base.Hide();
            ClearItems();
            // The field is cleared before the callback runs. A callback that shows the panel again
            // and sets a new callback therefore keeps it.
            Action callBack = finishCallBack;
            finishCallBack = null;
            if (callBack != null)
            {
                callBack();
            }
        }

        private void ClearItems()
        {
            foreach (GameObject go in items)
            {
                Destroy(go);
            }
            items.Clear();
        }
    }
}
