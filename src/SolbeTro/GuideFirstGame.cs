/*
 * Guide step that points the shared HighlightMask at the level-select start button, or hides the
 * mask.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 第一关引导：高亮选关界面的开始按钮，点中后由 GuideControl 结束这一步
    /// </summary>
    public class GuideFirstGame : GuideBase
    {
        public override void Show(bool isShow)
        {
            HighlightMask highlightMask = GuideControl.Instance.scHighlightMask;
            if (isShow)
            {
                // GameObject.Find only returns an active Canvas, and the child path must match the
                // UI hierarchy exactly.
                GameObject toGo = GameObject.Find("Canvas").transform.Find("SelectLevelUI/SelectLevel/RightPanel/Bottom/ToGo").gameObject;
                // Passes no callback and direction 1, so the hand is not flipped; GuideControl's
                // object becomes the root if the mask is created now.
                highlightMask.SetMask(toGo, null, GuideControl.Instance.gameObject, true, 1);
            }
            else
            {
                highlightMask.Hide();
            }
        }
    }
}
