/*
 * Data behind a popup window. Update takes what the window opens with and the OK callback, ClickOk
 * runs that callback, and ClickClose closes the window in WinManager's Winss whose ContextHolder
 * holds this instance.
 */
using System;
using System.Collections.Generic;
using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;

namespace SolbeTro
{
    /// <summary>
    /// 弹窗（WinManager.Winss）的数据集：提示文字或确认窗口的数值，确定与关闭
    /// </summary>
    public class WinContext : Context
    {
        /// <summary>
        /// 确定后执行
        /// </summary>
        public Action action;

        /// <summary>
        /// 提示文字
        /// </summary>
        private readonly Property<string> textProperty = new Property<string>();

        /// <summary>
        /// 确认窗口的数值
        /// </summary>
        private readonly Property<List<int>> valuesProperty = new Property<List<int>>();

        public string Text
        {
            get { return textProperty.Value; }
            set { textProperty.Value = value; }
        }

        public List<int> Values
        {
            get { return valuesProperty.Value; }
            set { valuesProperty.Value = value; }
        }

        /// <summary>
        /// 打开窗口时传入的数据与确定后执行的动作
        /// </summary>
        public override void Update(object arg, Action callback)
        {
            // as gives null for any other type, so a string sets Text and leaves Values null, and
            // a List<int> does the reverse.
            Text = arg as string;
            Values = arg as List<int>;
            action = callback;
        }

        /// <summary>
        /// 确定按钮：执行动作并关闭窗口
        /// </summary>
        public void ClickOk()
        {
            if (action != null)
            {
                action();
            }
            // Closes even when there is no action; any action runs while this window is still in
            // Winss.
            ClickClose();
        }

        /// <summary>
        /// 关闭按钮：关闭持有本数据集的窗口
        /// </summary>
        public void ClickClose()
        {
            WinManager winManager = MonoSingletonBase<WinManager>.Instance;
            // FindIndex gives -1 when no window holds this context, and that index is passed to
            // CloseWin as it is.
            winManager.CloseWin(winManager.Winss.FindIndex(w => w.GetComponent<ContextHolder>() != null && w.GetComponent<ContextHolder>().Context == this));
        }
    }
}
