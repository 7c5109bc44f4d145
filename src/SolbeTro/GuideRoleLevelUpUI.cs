/*
 * Panel for the RoleLevelUp guide step. Show activates the panel and starts a timed coin
 * animation; only when it ends is the upgrade button highlighted and canTouch set. A click before
 * then is ignored. A click after it calls UpOneFree on the role context and hides the panel, which
 * also clears IsGuiding.
 */
using CustomET;
using SolbeTro;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    public class GuideRoleLevelUpUI : MonoBehaviour
    {
        //升级按钮
        Button button;
        //遮罩
        GameObject mask;
        //金币图标
        GameObject img;
        //升级动态特效
        GameObject effect;

        /// <summary>
        /// False from the start of the animation until its last step, so an early click does
        /// nothing.
        /// </summary>
        public bool canTouch;

        private int gemNum = 50;

        void Awake()
        {

            button = transform.Find("Button").GetComponent<Button>();
            mask = transform.Find("NodeGuide/Mask").gameObject;
            img = transform.Find("NodeGuide/Image").gameObject;
            effect = transform.Find("NodeGuide/Effect").gameObject;

            EventTriggerListener.Get(button.gameObject).onClick += TouchButton;

        }
        // Use this for initialization
        void Start()
        {
        }

        public void Show(bool isShow)
        {

            this.gameObject.SetActive(isShow);

            GuideControl.Instance.IsGuiding = isShow;

            if (isShow)
            {
                GuideAnimation();
            }
            else
            {
                StopCoroutine("DoGuideAnimation");
            }
        }

        #region 动画


        private void GuideAnimation()
        {
            // Start pose: offset by (-227, 116) at scale 0.6. The first relative move of (227,
            // -116) brings the icon to the local origin while it grows to scale 2.
            img.transform.localPosition = new Vector2(-227f,116f);
            img.transform.localScale = new Vector2(0.6f, 0.6f);
            mask.SetActive(false);
            img.SetActive(false);
            effect.SetActive(false);
            canTouch = false;
            StartCoroutine(DoGuideAnimation());
        }

        IEnumerator DoGuideAnimation()
        {
            // Timeline: wait 0.5 s, pop in over 0.3 s, hold the mask and effect for 1 s, fly out
            // over 0.3 s. The button becomes usable about 2.1 s after Show.
            yield return new WaitForSeconds(0.5f);
            //金币弹出来
            img.SetActive(true);
            img.transform.DOBlendableLocalMoveBy(new Vector2(227f,-116f), 0.3f);
            img.transform.DOScale(new Vector2(2f, 2f), 0.3f);
            yield return new WaitForSeconds(0.3f);
            mask.SetActive(true);
            effect.SetActive(true);
            yield return new WaitForSeconds(1f);
            //金币分解飞到玩家头顶，人物播放动画
  
            img.transform.DOBlendableLocalMoveBy(new Vector2(30f, 245f), 0.3f);
            img.transform.DOScale(new Vector2(0f, 0f), 0.3f);
            effect.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            mask.SetActive(false);
            // The highlight is placed only after the animation, so the mask does not cover the
            // button earlier.
            GuideControl.Instance.scHighlightMask.SetMask(button.gameObject, null, GuideControl.Instance.gameObject, true, 1);
            canTouch = true;
        }
        #endregion

        private void TouchButton(GameObject go)
        {
            if (go == button.gameObject && canTouch)
            {
                ContextMgr.Instance.Role.UpOneFree();
                Show(false);
            }
        }
    }
}
