/*
 * Panel for the Partner guide step. Show activates the panel, marks the guide as busy and
 * highlights its button. The reaction to a touch comes from the HighlightMask event, not from the
 * panel's own click handler: it adds item 21001, hides the panel and hands over to the
 * PartnerChoose step.
 */
using CustomET;
using SolbeTro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SolbeTro
{
    public class GuidePartnerUI : MonoBehaviour
    {
        Button button;


        void Awake()
        {

            button = transform.Find("Button").GetComponent<Button>();

            EventTriggerListener.Get(button.gameObject).onClick += TouchButton;

        }

        void OnEnable()
        {
            // Subscribing here ties touch handling to the panel being active; Show(false)
            // deactivates the panel, which triggers the matching unsubscribe.
            GuideControl.Instance.scHighlightMask.TouchButtonEvent += TouchEvent;

        }

        void OnDisable()
        {
            GuideControl.Instance.scHighlightMask.TouchButtonEvent -= TouchEvent;
        }

        public void Show(bool isShow)
        {

            this.gameObject.SetActive(isShow);

            GuideControl.Instance.IsGuiding = isShow;

            if (isShow)
            {
                GuideControl.Instance.scHighlightMask.SetMask(button.gameObject, null, GuideControl.Instance.gameObject, true, 1);
            }
            else
            {
                StopCoroutine("DoGuideAnimation");
            }
        }


        private void TouchButton(GameObject go)
        {
            if (go == button.gameObject)
            {


            }
        }

        private void TouchEvent(GameObject go)
        {
            if (go == button.gameObject)
            {
                ItemUtil.Add(21001);
                // Order matters: Show(false) sets IsGuiding to false, then PartnerChoose sets it
                // back to true. In the reverse order, the guide would look idle and Update would
                // restart it.
                Show(false);
                GuideControl.Instance.ShowGuide(GuideControl.GuideState.PartnerChoose);
            }
        }
    }
}
