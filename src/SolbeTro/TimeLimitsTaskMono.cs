/*
 * Shows one task's rewards and drives its state changes. Show destroys the previously spawned
 * reward rows and clones giftItem once per non-empty reward slot. It then registers finshTask as
 * the manager's finish callback, hands the rows, task and description to TimeLimitsUIMgr, and
 * raises a refresh. Claiming goes through ClickGetBtn, which TimeLimitsCheckManager reaches
 * through GetAward once Start has run. Both callbacks end in UpdateTaskState, which records the
 * state with TimeLimitsCheckManager, updates the shared item context and refreshes the tab state
 * icons.
 */
using CustomET;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    /// <summary>
    /// 1.放显示奖励效果的
    /// 2.结算状态
    /// 3.执行领取动作
    /// </summary>
    public class TimeLimitsTaskMono : MonoBehaviour
    {
        /// <summary>
        /// Template row. Clones are parented under its parent, and the template itself is not
        /// activated here.
        /// </summary>
        public GameObject giftItem;

        public Sprite bgIcon;

        private TimeLimitsAwardContext taskAward;

        private TimeLimitsTaskItemContext taskItem;

        private List<Sprite> icons = new List<Sprite>();

        /// <summary>
        /// Clones from the last Show. They are destroyed on the next Show, and the same list is
        /// handed to TimeLimitsUIMgr.itemLists.
        /// </summary>
        private List<GameObject> itemList = new List<GameObject>();

        void Start()
        {
            MonoSingletonBase<TimeLimitsCheckManager>.Instance.GetAward = ClickGetBtn;
        }

        public void Show(int index,TimeLimitsTaskItemContext itemContext, TimeLimitsAwardContext awardContext)
        {
            // Removes the rows of the previously shown task, so repeated calls do not stack rows.
            ClearItems();
            var itemTable = Singleton<DBMgr>.Instance.GetConfigDic("Item");

            taskItem = itemContext;
            taskAward = awardContext;

            // GetAwards returns null for empty slots, hence these checks.
            if (taskAward.award1 != null)
            {
                taskAward.award1.backGround = bgIcon;
            }
            if (taskAward.award2 != null)
            {
                taskAward.award2.backGround = bgIcon;
            }
            if (taskAward.award3 != null)
            {
                taskAward.award3.backGround = bgIcon;
            }

            List<Sprite> iconList = new List<Sprite>();
            List<string> descList = new List<string>();
            List<string> iconIdList = new List<string>();
            List<int> numList = new List<int>();
            // A slot is shown only when its id is not "0" and its count is non-zero. Rewards A,
            // empty and C produce two rows, so the lists index shown rows, not slot numbers.
            if (itemContext.award1.id != "0" && itemContext.award1.count != 0)
            {
                iconList.Add(itemContext.award1.icon);
                descList.Add(itemTable[itemContext.award1.id.ToInt()]["Name"] + "x" + itemContext.award1.count);
                numList.Add(itemContext.award1.count);
            }
            if (itemContext.award2.id != "0" && itemContext.award2.count != 0)
            {
                iconList.Add(itemContext.award2.icon);
                descList.Add(itemTable[itemContext.award2.id.ToInt()]["Name"] + "x" + itemContext.award2.count);
                numList.Add(itemContext.award2.count);
            }
            if (itemContext.award3.id != "0" && itemContext.award3.count != 0)
            {
                iconList.Add(itemContext.award3.icon);
                descList.Add(itemTable[itemContext.award3.id.ToInt()]["Name"] + "x" + itemContext.award3.count);
                numList.Add(itemContext.award3.count);
            }

            // Every X in the description becomes the target, so "Reach level X" with target 20
            // reads "Reach level 20".
            var taskTips = itemContext.taskDesc.Replace("X", itemContext.taskTaget.ToString());

            taskItem.timeLimitsTaskState = itemContext.timeLimitsTaskState;

            for (int i = 0; i < iconList.Count; i++)
            {
                GameObject go = GameObject.Instantiate(giftItem);
                // SetParent keeps the world transform by default, so the local position, the
                // rotation and the local scale are reset afterwards.
                go.transform.SetParent(giftItem.transform.parent);
                go.transform.localPosition = Vector3.zero;
                go.transform.eulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.FindChild("Icon").GetComponent<Image>().sprite = iconList[i];
                go.transform.FindChild("Desc").GetComponent<Text>().text = descList[i];
                go.SetActive(true);
                itemList.Add(go);
            }

            // Registered before SetSlider below. SetSlider's CheckTaskCondition call can fire the
            // callback and mark this task FinishNotGeted straight away.
            MonoSingletonBase<TimeLimitsTaskMgr>.Instance.finishCallBack = finshTask;

            MonoSingletonBase<TimeLimitsUIMgr>.Instance.itemLists = itemList;
            // Must be set before SetSlider, which reads TimeLimitsUIMgr.taskItem and returns early
            // while it is null.
            MonoSingletonBase<TimeLimitsUIMgr>.Instance.taskItem = taskItem;
            MonoSingletonBase<TimeLimitsUIMgr>.Instance.SetTaskTips(taskTips);
            MonoSingletonBase<TimeLimitsUIMgr>.Instance.SetSlider();
            MonoSingletonBase<TimeLimitsUIMgr>.Instance.isRefresh = true;
        }

        public void ClickGetBtn()
        {
            // Does nothing until Show has bound a task, and claims only in the FinishNotGeted
            // state. finishAward is installed as the award context's finish callback before
            // ClickAwards.
            if (taskAward != null)
            {
                if(taskItem.timeLimitsTaskState!=TimeLimitsTaskState.FinishNotGeted)
                {
                    return;
                }
                taskAward.finishCallBack = finishAward;
                taskAward.ClickAwards();
            }
        }

        /// <summary>
        /// 点击领取回调
        /// </summary>
        private void finishAward()
        {
            // Moves the task to FinishAndGeted once the award context reports the claim done.
            UpdateTaskState(TimeLimitsTaskState.FinishAndGeted);
        }

        /// <summary>
        /// 任务完成回调，注意：只是完成任务，但是没有领取物品
        /// </summary>
        private void finshTask()
        {
            // Marks the task as claimable without claiming it.
            UpdateTaskState(TimeLimitsTaskState.FinishNotGeted);
        }

        /// <summary>
        /// 更新任务状态
        /// </summary>
        private void UpdateTaskState(TimeLimitsTaskState state)
        {
            // taskItem.taskId is the key given to TimeLimitsCheckManager. The shared context is
            // updated too, so the raised refresh redraws the button from the new state.
            if (taskItem != null)
            {
                MonoSingletonBase<TimeLimitsCheckManager>.Instance.SetState(taskItem.taskId, state);
                taskItem.timeLimitsTaskState = state;
                MonoSingletonBase<TimeLimitsUIMgr>.Instance.isRefresh = true;
            }
            // Runs even when no task has been shown, so the tab markers always follow the saved
            // table.
            MonoSingletonBase<TimeLimitsUIMgr>.Instance.SetStateImage();
        }

        private void ClearItems()
        {
            // Destroy takes effect at the end of the frame, but clearing the list here drops the
            // references immediately.
            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject.Destroy(itemList[i]);
            }
            itemList.Clear();
        }
    }
}
