/*
 * Guide overlay. SetMask builds the mask and hand once, moves them to a target and hooks the
 * target's EventTriggerListener. Clicking the target, or the mask when any touch is allowed, hides
 * the overlay before the step's callback and TouchButtonEvent run, so either can chain the next
 * SetMask. Coroutines serve only delayed masks.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 新手引导遮罩：盖住界面，只留一个目标可点，可显示引导手指；点中目标时关闭并发出 TouchButtonEvent
    /// </summary>
    public class HighlightMask : MonoBehaviour
    {
        /// <summary>
        /// 点中高亮目标，参数为目标
        /// </summary>
        public event Action<GameObject> TouchButtonEvent;

        /// <summary>
        /// 当前高亮的目标
        /// </summary>
        public GameObject target;

        /// <summary>
        /// 遮罩与引导手指（第一次 SetMask 时建在 root 下）
        /// </summary>
        public GameObject mask;
        public GameObject hand;

        /// <summary>
        /// 遮罩是否在引导中
        /// </summary>
        public bool isShow;

        private Action touchCallBack;
        private bool isTouchAnyWhere;
        private string page;

        /// <summary>
        /// 高亮 target。isTouchAnyWhere 时点遮罩任意处也算点中；page 不为空时只在该界面显示遮罩
        /// </summary>
        public void SetMask(GameObject target, Action callBack, GameObject root, bool isShowHand, int handDir, bool isTouchAnyWhere = false, string page = null)
        {
            // Cancels a pending SetMaskPartnerChoose so the delayed mask cannot replace this one.
            StopAllCoroutines();
            if (mask == null)
            {
                mask = new GameObject("HighlightMask");
                // root is used only when the mask is first built; later calls ignore it.
                mask.transform.SetParent(root.transform, false);
                hand = new GameObject("GuideHand");
                hand.transform.SetParent(mask.transform, false);
                // Subscribed once at creation, so repeated SetMask calls do not stack mask
                // handlers.
                EventTriggerListener.Get(mask).onClick += TouchMask;
            }
            this.target = target;
            touchCallBack = callBack;
            this.isTouchAnyWhere = isTouchAnyWhere;
            this.page = page;
            isShow = true;
            mask.SetActive(true);
            hand.SetActive(isShowHand);
            hand.transform.position = target.transform.position;
            // A negative handDir mirrors the hand horizontally; zero or positive leaves it
            // unflipped.
            hand.transform.localScale = new Vector3(handDir < 0 ? -1 : 1, 1, 1);
            EventTriggerListener listener = EventTriggerListener.Get(target);
            // Removing first keeps a single subscription when the same target is set twice.
            // Earlier targets keep theirs, but TouchTarget ignores anything that is not the
            // current target.
            listener.onClick -= TouchTarget;
            listener.onClick += TouchTarget;
        }

        /// <summary>
        /// 伙伴选择：delay 秒后高亮 content 的第一个子物体
        /// </summary>
        public void SetMaskPartnerChoose(float delay, GameObject content, Action callBack, GameObject root, bool isShowHand, int handDir)
        {
            StopAllCoroutines();
            StartCoroutine(DoSetMaskDelay(delay, content, callBack, root, isShowHand, handDir));
        }

        private IEnumerator DoSetMaskDelay(float delay, GameObject content, Action callBack, GameObject root, bool isShowHand, int handDir)
        {
            yield return new WaitForSeconds(delay);
            // content must have at least one child when the delay ends.
            SetMask(content.transform.GetChild(0).gameObject, callBack, root, isShowHand, handDir);
        }

        public void Hide()
        {
            isShow = false;
            if (mask != null)
            {
                mask.SetActive(false);
            }
        }

        void Update()
        {
            // While the mask shows with a page set, it follows the current UI page every frame.
            // Hide clears isShow, which stops this.
            if (isShow && page != null)
            {
                mask.SetActive(MonoSingletonBase<ContextMgr>.Instance.UI.Page == page);
            }
        }

        private void TouchMask(GameObject go)
        {
            if (isTouchAnyWhere)
            {
                // Passes the current target so the equality check in TouchTarget succeeds.
                TouchTarget(target);
            }
        }

        private void TouchTarget(GameObject go)
        {
            if (!isShow || go != target)
            {
                return;
            }
            // Hiding comes before the callbacks, so a callback that calls SetMask for the next
            // step is not undone.
            Hide();
            if (touchCallBack != null)
            {
                touchCallBack();
            }
            if (TouchButtonEvent != null)
            {
                TouchButtonEvent(go);
            }
        }
    }
}
