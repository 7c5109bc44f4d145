/*
 * Manages pop-up windows held in Winss, addressed by list index, together with one shared
 * finishCallBack. OpenWin hides a visible window before showing it again, then hands obj and act
 * to the Context of the window's ContextHolder, if there is one. CloseWin hides a window either at
 * once or after a delay, then runs finishCallBack once and clears it.
 */
using System.Collections;
using System.Collections.Generic;
using CustomET;
using Devdog.InventorySystem.UI;
using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;
using UnityEngine;

namespace SolbeTro
{

    /// <summary>
    /// 弹窗管理类
    /// </summary>
    public class WinManager : MonoSingletonBase<WinManager>
    {
        public List<UIWindow> Winss = new List<UIWindow>();

        public System.Action finishCallBack;

        /// <summary>
        /// 弹窗类型（Winss 的下标）
        /// </summary>
        public static class WindowType
        {
            /// <summary>
            /// Index into Winss, so the inspector list must hold at least four windows for it to be
            /// valid.
            /// </summary>
            public const int Type3 = 3;
        }

        /// <summary>
        /// 游戏启动
        /// </summary>
        private void Awake()
        {
            Init();
        }
        public override void Init()
        {
        }

        /// <summary>
        /// 游戏启动
        /// </summary>
        private void Start()
        {
        }

        /// <summary>
        /// 打开某个合成窗口
        /// </summary>
        /// <param name="page"></param>
        /// <param name="obj"></param>
        public void OpenWin(int page, object obj = null, System.Action act = null)
        {
            // page indexes Winss directly, so an index outside the list throws
            // ArgumentOutOfRangeException.
            if (Winss[page].isVisible)
            {
                Winss[page].Hide();
            }
            Winss[page].Show();

            var holder = Winss[page].GetComponent<ContextHolder>();
            if (holder != null)
            {
                var context = holder.Context as Context;
                if (context != null)
                    context.Update(obj, act);
            }
        }

        /// <summary>
        /// 关闭某个窗口
        /// </summary>
        public void CloseWin(int page, float delayTime=0)
        {
            if (delayTime > 0)
            {
                Winss[page].Hide(delayTime);
                // The coroutine is started by name so that StopCoroutine can cancel one still
                // waiting. A second delayed close restarts the timer instead of running the
                // callback twice.
                StopCoroutine("DoFinishCallBack");
                StartCoroutine("DoFinishCallBack", delayTime);
            }
            else
            {
                Winss[page].Hide();
                // With a zero or negative delay, the callback runs right after Hide is called.
                DoFinishCallBack();
            }
        }

        IEnumerator DoFinishCallBack(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            DoFinishCallBack();
        }

        void DoFinishCallBack()
        {
            // The field is cleared only after the call, so a callback that assigns a new
            // finishCallBack has it wiped. Each assignment runs at most once.
            if (finishCallBack != null) {
                finishCallBack();
                finishCallBack = null;
            }
        }
       
        /// <summary>
        /// 每帧调
        /// </summary>
        private void Update()
        {
        }
    }
}
