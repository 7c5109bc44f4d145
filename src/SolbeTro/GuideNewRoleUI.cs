/*
 * Panel for the NewRole guide step. Show activates the panel, marks the guide as busy and
 * highlights its button. A click sets the current level to 4, calls SetRoleForTest(5), hides the
 * panel and enters the level through ToGo.
 */
using CustomET;
using SolbeTro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SolbeTro
{
    public class GuideNewRoleUI : MonoBehaviour
    {
        Button button;


        void Awake()
        {

            button = transform.Find("Button").GetComponent<Button>();

            // The click listener is registered once, in Awake, so repeated Show calls do not add
            // handlers.
            EventTriggerListener.Get(button.gameObject).onClick += TouchButton;

        }

        // Use this for initialization
        void Start()
        {


        }

        public void Show(bool isShow)
        {

            this.gameObject.SetActive(isShow);

            // Hiding also clears IsGuiding, which lets GuideControl.Update choose the next step.
            GuideControl.Instance.IsGuiding = isShow;

            if (isShow)
            {
                GuideControl.Instance.scHighlightMask.SetMask(button.gameObject, null, GuideControl.Instance.gameObject, true, 1);
            }
            else
            {

            }
        }

        private void TouchButton(GameObject go)
        {
            if (go == button.gameObject)
            {
                Singleton<SelectLevelModel>.Instance.SetCurLevel(4);
                Singleton<RoleModel>.Instance.SetRoleForTest(5);
                Show(false);
                ContextMgr.Instance.SelectLevel.ToGo();
            }
        }
    }
}
