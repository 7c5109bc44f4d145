/*
 * Shows popups one at a time. Actions pushed while one is showing wait in a first-in, first-out
 * queue, and they run in order once Pop is called. An action that opens a popup must set isShowing
 * to true, or the loop goes straight on to the next action.
 */
using System;
using System.Collections.Generic;

namespace SolbeTro
{
    /// <summary>
    /// 依次显示：弹窗显示中（isShowing）时推入的动作排队，Pop（弹窗关闭）后按顺序执行
    /// </summary>
    public class ShowSequenceMgr : Singleton<ShowSequenceMgr>
    {
        /// <summary>
        /// 有弹窗正在显示
        /// </summary>
        public bool isShowing;

        private readonly Queue<Action> queue = new Queue<Action>();

        public void Push(Action show)
        {
            queue.Enqueue(show);
            if (!isShowing)
            {
                RunQueued();
            }
        }

        /// <summary>
        /// 当前弹窗结束，执行排队的动作（其中一个再次显示弹窗时停下）
        /// </summary>
        public void Pop()
        {
            isShowing = false;
            RunQueued();
        }

        private void RunQueued()
        {
            while (!isShowing && queue.Count > 0)
            {
                queue.Dequeue()();
            }
        }
    }
}
