/*
 * Drives the time-limited task panel's tabs, progress slider, description text and claim button.
 * In each LateUpdate it shows DisplayTxt only on the selected toggle and writes that toggle's
 * index to TabIndex. The setter asks TimeLimitsTaskModel to show that task, so the selected task
 * is rebuilt every frame. CheckState runs once whenever isRefresh is raised; it resets the button,
 * then picks the button's sprite or interactable flag from the task state. SetSlider and
 * SetStateImage fill the progress bar and the per-tab done markers.
 */
using CustomET;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class TimeLimitsUIMgr : MonoSingletonBase<TimeLimitsUIMgr>
    {
        /// <summary>
        /// Initial value of tabIndex and taskTarget until a tab is chosen.
        /// </summary>
        private const int unInited = 128;
        /// <summary>
        /// 领取按钮
        /// </summary>
        public Button getBtn;

        public Text taskTips;

        /// <summary>
        /// 图标 已经超时
        /// </summary>
        public Sprite overIcon;

        /// <summary>
        /// 领取按钮普通状态
        /// </summary>
        public Sprite normalIcon;

        /// <summary>
        /// 领取按钮已经领取状态
        /// </summary>
        public Sprite GetedIcon;

        public Slider slider;

        public GameObject tab;

        /// <summary>
        /// Filled in Init from the tab's child toggles. The toggle order is the tab index used for
        /// Items and Awards, and toggle i maps to saved state key i+1.
        /// </summary>
        [HideInInspector]
        public Toggle[] toggle;

        [HideInInspector]
        public TimeLimitsTaskItemContext taskItem;

        /// <summary>
        /// Raised by TimeLimitsTaskMono after a task is shown or its state changes, and consumed
        /// once in the next LateUpdate.
        /// </summary>
        [HideInInspector]
        public bool isRefresh;

        [HideInInspector]
        public List<GameObject> itemLists = new List<GameObject>();

        [HideInInspector]
        public bool isShow;

        private int tabIndex = unInited;
        /// <summary>
        /// Every assignment calls SetContext, even when the value is unchanged.
        /// </summary>
        public int TabIndex {
            get { return tabIndex; }
            set
            {
                tabIndex = value;
                Singleton<TimeLimitsTaskModel>.Instance.SetContext(tabIndex);
            }
        }
        private int taskTarget = unInited;

        private void Init()
        {
            // Activated before GetComponentsInChildren, which skips inactive children by default.
            tab.SetActive(true);
            toggle = tab.GetComponentsInChildren<Toggle>();
            UIReset();
            SetSlider();
            SetStateImage();
        }

        void Start()
        {
            Init();
            // The panel manager survives scene loads, together with its toggles and cached task.
            DontDestroyOnLoad(this.transform.gameObject);
        }

        void LateUpdate()
        {
            // Only the selected toggle shows its DisplayTxt child. If several toggles are on, the
            // last one wins TabIndex.
            for (int i = 0; i < toggle.Length; i++)
            {
                toggle[i].transform.FindChild("DisplayTxt").gameObject.SetActive(toggle[i].isOn);
                if (toggle[i].isOn)
                {
                    TabIndex = i;
                }
            }

            if (isRefresh)
            {
                // Cleared before CheckState, because CheckState can trigger UpdateTaskState, which
                // raises isRefresh again. That refresh then runs on the next frame instead of
                // being lost.
                isRefresh = false;
                CheckState();
            }
        }

        /// <summary>
        /// 设置ToggleTab
        /// </summary>
        /// <param name="curTag"></param>
        public void SetToggle(int curTag)
        {
            // Out-of-range tags are ignored. Otherwise exactly one toggle ends up on, and its task
            // is shown at once instead of waiting for LateUpdate.
            if (curTag < 0 || curTag >= toggle.Length) return;

            //默认都设置为false
            for (int i = 0; i < toggle.Length; i++)
            {
                toggle[i].isOn = (i == curTag);
            }

            Singleton<TimeLimitsTaskModel>.Instance.SetContext(curTag);
        }

        public void SetContext(int index)
        {
        }

        //设置滚动条
        public void SetSlider()
        {
            // Does nothing until TimeLimitsTaskMono.Show has set taskItem and while no slider is
            // assigned.
            if (taskItem == null || slider==null)
            {
                return;
            }
            int target = taskItem.taskTaget;
            int taskId = taskItem.taskId;
            // Reading progress can also fire finishCallBack, so updating the bar may move the task
            // to FinishNotGeted.
            int cur = MonoSingletonBase<TimeLimitsTaskMgr>.Instance.CheckTaskCondition(taskItem.id, taskId);
            // The float division avoids integer truncation: 3 of 10 gives 0.3 rather than 0. A
            // target of 0 shows a full bar.
            float value = (target == 0) ? 1 : cur / (float)target;
            if (value > 1)
            {
                value = 1;
            }
            slider.value = value;
            // The label is clamped the same way: 12 of 10 reads "(10/10)", and a target of 0 with
            // progress 3 reads "(0/0)".
            if (cur > target)
            {
                cur = target;
            }
            slider.transform.GetComponentInChildren<Text>().text = "(" + cur + "/" + target + ")";
        }

        /// <summary>
        /// 设置任务描述
        /// </summary>
        public void SetTaskTips(string tips)
        {
            if (taskTips == null)
            {
                return;
            }

            // Prefixes the day number, which is the selected toggle's index plus one. If no toggle
            // is on, the text is left unchanged.
            for (int i = 0; i < toggle.Length; i++)
            {
                if (toggle[i].isOn)
                {
                    taskTips.text = string.Format(" 第{0}天{1}", i + 1, tips);
                    return;
                }
            }
        }

        private void CheckState()
        {
            // Each check starts from UIReset, so the button is disabled and uses normalIcon unless
            // a state below changes that.
            if (taskItem == null)
            {
                return;
            }
            UIReset();
            // In NotFinish the condition is checked again. If it passes, the callback sets
            // FinishNotGeted and raises isRefresh, and the next LateUpdate enables the button.
            if (taskItem.timeLimitsTaskState == TimeLimitsTaskState.NotFinish)
            {
                //赋值时直接校验是否可领取
                MonoSingletonBase<TimeLimitsTaskMgr>.Instance.CheckTaskCondition(taskItem.id, taskItem.taskId);
                return;
            }

            // NotStarted runs past the remaining checks without returning and leaves the button as
            // reset.
            if (taskItem.timeLimitsTaskState == TimeLimitsTaskState.NotStarted)
            {
                slider.transform.GetComponentInChildren<Text>().text = "  ( 未开始 )";
                slider.value = 0;
            }

            //任务完成但是还没有领取
            if (taskItem.timeLimitsTaskState == TimeLimitsTaskState.FinishNotGeted)
            {
                // Only this state makes the button interactable. ClickGetBtn checks the same state
                // again before claiming.
                getBtn.GetComponent<Button>().interactable = true;
                MonoSingletonBase<TimeLimitsTaskMgr>.Instance.CheckTaskCondition(taskItem.id, taskItem.taskId);
                return;
            }

            //完成并且已经领取
            if (taskItem.timeLimitsTaskState == TimeLimitsTaskState.FinishAndGeted)
            {
                getBtn.transform.GetComponentInChildren<Image>().sprite = GetedIcon;
                return;
            }

            if (taskItem.timeLimitsTaskState == TimeLimitsTaskState.TimeOver)
            {
                getBtn.transform.GetComponentInChildren<Image>().sprite = overIcon;
                return;
            }
        }

        private void UIReset()
        {
            // Disables the button and restores the normal sprite. Each CheckState begins here.
            getBtn.GetComponent<Button>().interactable = false;
            getBtn.transform.GetComponentInChildren<Image>().sprite = normalIcon;
        }

        public void SetStateImage()
        {
            // Saved keys must run from 1 to Count and follow the toggle order: key i drives the
            // State child of toggle i-1. A gap in the keys makes cacheDic[i] throw, and more saved
            // entries than toggles runs past the array.
            Dictionary<int, string> cacheDic = Singleton<DBMgr>.Instance.GetPublicInfoDict("TimeLimitsTaskCurState");
            //1表示完成并已经领取但是没有活动结束，2表示已经活动结束了，0表示啥也没干
            for (int i = 1; i <= cacheDic.Count; i++)
            {
                // Hidden first, then shown for FinishAndGeted or TimeOver, so a tab whose state
                // goes back loses its marker.
                toggle[i - 1].transform.FindChild("State").gameObject.SetActive(false);
                if (cacheDic[i].ToInt() == (int)TimeLimitsTaskState.FinishAndGeted || cacheDic[i].ToInt() == (int)TimeLimitsTaskState.TimeOver)
                {
                    toggle[i - 1].transform.FindChild("State").gameObject.SetActive(true);
                }
            }
        }
    }
}
