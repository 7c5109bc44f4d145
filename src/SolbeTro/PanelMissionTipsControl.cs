/*
 * Shows a mission tip popup that pauses the game while open: Show(true) activates it, writes the
 * mission line and slides the panel in from above, and a press on the mask calls Show(false),
 * which hides it and resumes play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

namespace SolbeTro
{
    public class PanelMissionTipsControl : MonoBehaviour {
        private GameObject mask;
        private GameObject panel;

        private Text text1;
        private Text text2;


        void Awake()
        {
            mask = transform.Find("Mask").gameObject;
            panel = transform.Find("Panel").gameObject;
            text1 = panel.transform.Find("Text1").GetComponent<Text>();
            text2 = panel.transform.Find("Text2").GetComponent<Text>();

            EventTriggerListener.Get(mask).onDown += Touch;
        }
        

        public void Show(bool isShow)
        {
            transform.gameObject.SetActive(isShow);
            if (isShow)
            {
                GameController.Instance.PauseGame(false);
                
                // Only Text2 is written here; Text1 keeps whatever text it already holds.
                text2.text = "2." + GameUIControl.Instance.info.commonMissionName + GameUIControl.Instance.info.commonMissionNeed;
                StartCoroutine(AnimationShow(0.3f, 1.5f));
            }
            else
            {
                GameController.Instance.ResumeGame();
                StopCoroutine("AnimationShow");
            }
        }

        private IEnumerator AnimationShow(float enterTime, float showTime)
        {
            Vector3 pos = panel.transform.localPosition;
            // The panel is raised 500 units and then tweened down by the same amount, so it ends
            // where it started: a panel at y 0 jumps to 500 and slides back to 0 over enterTime
            // (0.3 s from Show).
            panel.transform.localPosition = new Vector2(pos.x,pos.y + 500);
            panel.transform.DOBlendableLocalMoveBy(new Vector2(0, -500), enterTime);
            yield return new WaitForSeconds(enterTime + showTime);
        }


        private void Touch(GameObject go)
        {
            Show(false);
        }
    }
}
