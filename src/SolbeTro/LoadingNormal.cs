/*
 * Loading screen that loads RunScene or the UI scene, chosen by GlobalVarMgr.loadingSceneType.
 * Load activates the screen, stops music and runs loadScene. On the first entry, that coroutine
 * shows an image for 1 s and waits for LoadingUIControl.FirstEnter. It then loads the scene with
 * activation held back, moves the slider one percent per frame toward the loader's progress and
 * then to 100, and waits a limited time for payment init. Finally it activates the scene and hides
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolbeTro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SolbeTro
{
    public class LoadingNormal : MonoBehaviour
    {
        public static LoadingNormal Instance;

        //LOGO
        GameObject logoGO;
        Slider slider;
        Text textProgress;
        float progress;

        /// <summary>
        /// Seconds counted from Awake, not from Load; if loading takes longer than this, the
        /// payment wait is skipped.
        /// </summary>
        float maxWaitTime = 2;
        float awakeTime;
        public bool isJianKangGongGaoClicked;

        void Awake()
        {
            Instance = this;
            slider = transform.Find("Slider").GetComponent<Slider>();
            textProgress = transform.Find("Slider/Text").GetComponent<Text>();
            var canvasLoading = GameObject.Find("CanvasLoading").transform;

            logoGO = canvasLoading.FindChild("Image").gameObject;
            logoGO.SetActive(false);

            awakeTime = Time.time;
        }

        void Start()
        {

        }


        public void Load()
        {
            gameObject.SetActive(true);
            AudioManger.Instance.StopMusic();
            StartCoroutine(loadScene(GlobalVarMgr.loadingSceneType));
        }

        public void ClickJianKangGongGao()
        {
            isJianKangGongGaoClicked = true;
        }


        IEnumerator loadScene(LoadingType type)
        {
            if (GlobalVarMgr.FirstEnter)//游戏初次进入显示LOGO
            {
                // The flag is cleared first, so the image and the FirstEnter step run only once.
                GlobalVarMgr.FirstEnter = false;
                logoGO.GetComponent<Image>().sprite = Resources.Load<Sprite>("Load/JiangKangGongGao_NoClickTip");
                logoGO.SetActive(true);
                yield return new WaitForSeconds(1f);

                logoGO.SetActive(false);

                yield return LoadingUIControl.Instance.FirstEnter();
            }
            AudioManger.Instance.StopAll();
            int displayProgress = 0;
            int toProgress = 0;
            // Types other than the two cases below load RunScene.
            string sceneName = "RunScene";
            switch (type)
            {
                case LoadingType.type_runScene:
                    sceneName = "RunScene";
                    AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_Game);
                    break;

                case LoadingType.type_UIScene:
                    sceneName = "UI";
                    AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_UI);
                    break;


            }



            AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
            // While activation is held back, Unity stops reporting progress at 0.9, so this loop
            // ends there and the scene is not switched yet.
            op.allowSceneActivation = false;

            while (op.progress < 0.9f)
            {
                toProgress = (int)(op.progress * 100);
                // The display catches up one percent per frame. Example: progress 0.45 gives a
                // target of 45, and from 10 it takes 35 frames to get there.
                while (displayProgress < toProgress)
                {
                    ++displayProgress;
                    slider.value = displayProgress / 100f;
                    textProgress.text = "" + displayProgress + "%";
                    yield return new WaitForEndOfFrame();
                }
                yield return null;
            }

            // After the loader reaches 0.9, the display keeps counting to 100 one percent per
            // frame.
            toProgress = 100;
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                slider.value = displayProgress / 100f;
                textProgress.text = "" + displayProgress + "%";
                yield return new WaitForEndOfFrame();
            }

            // Waits one frame at a time while payment init is running with no callback yet. The
            // wait ends when init reports back, stops running, or more than maxWaitTime seconds
            // have passed since Awake.
            while (!PayBuildPayManage.Instance.isInitCallBacked && PayBuildPayManage.Instance.isIniting && Time.time - awakeTime <= maxWaitTime)
                yield return 0;

            // Cleared whether or not init finished, so nothing else waits on it afterwards.
            PayBuildPayManage.Instance.isIniting = false;
            op.allowSceneActivation = true;
            gameObject.SetActive(false);
        }

    }
}
