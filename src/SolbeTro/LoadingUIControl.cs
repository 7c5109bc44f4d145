/*
 * Drives the loading screen. Awake caches child objects by path and hides the logo and the normal
 * panel. Start then either hands UI-scene loading to LoadingNormal or runs the loadScene
 * coroutine. That coroutine can show a logo and intro video on first entry, starts an additive
 * async load with activation held back, and steps a displayed percent up to 50, 80 and 90 while it
 * waits for LoadingGame to report a winner. Only after ShowWinner does it let the scene activate.
 * It then fills the bar to 100 and waits briefly for the pay manager's init callback.
 */
using UnityEngine;
using System.Collections;
using SolbeTro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace SolbeTro
{
    public class LoadingUIControl : MonoBehaviour
    {
        public static LoadingUIControl Instance;
        public LoadingGame LoadingGame;
        public RenderHeads.Media.AVProVideo.MediaPlayer mediaPlayer;
        private GameObject logoGO;
        Image ImageLoGo;
        private Image panelNormalImage;
        /// <summary>
        /// Static, so other code can reach the slider without an instance; it stays null until this
        /// component's Awake has run.
        /// </summary>
        public static Slider SliderLoad;

        private GameObject MoviePlayer;

        private Transform panelNormal;
        private LoadingNormal loadingNormal;

        void Awake()
        {
            // The most recently woken instance replaces any earlier one.
            Instance = this;
            logoGO = transform.Find("Image").gameObject;
            MoviePlayer = transform.Find("MoviePlayer").gameObject;
            ImageLoGo = transform.Find("LoadingPanel/SwinGame/ImageBg/ImageLoGo").GetComponent<Image>();
            panelNormalImage = transform.Find("LoadingPanel/PanelNormal/Image").GetComponent<Image>();
            SliderLoad = transform.Find("LoadingPanel/PanelNormal/Slider").GetComponent<Slider>();


            logoGO.SetActive(false);

            panelNormal = transform.Find("LoadingPanel/PanelNormal");
            panelNormal.gameObject.SetActive(false);
            loadingNormal = panelNormal.GetComponent<LoadingNormal>();
            // Adds the component when the panel lacks it, so Start and ClickJianKangGongGao always
            // have a LoadingNormal to call.
            if (loadingNormal == null) loadingNormal = panelNormal.gameObject.AddComponent<LoadingNormal>();

            // Starts the maxWaitTime window that bounds the pay-init wait at the very end of
            // loadScene.
            awakeTime = Time.time;
        }
        void Start()
        {
            ImageLoGo.sprite = Resources.Load<Sprite>("Load/logo_ZalroLix");
            panelNormalImage.sprite = Resources.Load<Sprite>("Load/logo_ZalroLix");
            // Music stops before either loading path runs; loadScene later starts the music for
            // the target scene.
            AudioManger.Instance.StopMusic();
            if (GlobalVarMgr.loadingSceneType == LoadingType.type_UIScene)
            {
                loadingNormal.Load();
            }
            else
            {
                StartCoroutine(loadScene(GlobalVarMgr.loadingSceneType));
            }
        }

        public void ClickJianKangGongGao()
        {
            loadingNormal.ClickJianKangGongGao();
        }

        /// <summary>
        /// Shows the movie object for 5.5 s and then waits one more second, so callers that yield
        /// on it are held for 6.5 s in all.
        /// </summary>
        public IEnumerator FirstEnter()
        {
            MoviePlayer.SetActive(true);
            PlayMedia();
            yield return new WaitForSeconds(5.5f);
            MoviePlayer.SetActive(false);
            yield return new WaitForSeconds(1.0f);
        }

        float progress;
        private float awakeTime;
        private float maxWaitTime = 2.0f;
        IEnumerator loadScene(LoadingType type)
        {
            //播放片头视频
            if (GlobalVarMgr.FirstEnter)
            {
                // The flag is cleared before the waits, so a later load in the same session skips
                // the logo and video.
                GlobalVarMgr.FirstEnter = false;

                logoGO.SetActive(true);
                yield return new WaitForSeconds(3.0f);
                logoGO.SetActive(false);
                yield return FirstEnter();
            }

            LoadingGame.ToStart();

            AudioManger.Instance.StopAll();

            int displayProgress = 0;
            int toProgress = 0;
            // RunScene is the fallback when the type matches neither case.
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
                default:
                    break;
            }

            float timeStart = Time.time;
            var op = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            // With activation held back, Unity stops the load short of completion and isDone stays
            // false, so the new scene can't appear before the winner is shown.
            op.allowSceneActivation = false;
            // This first phase advances one percent per frame whatever the real load progress is,
            // so it takes 50 frames.
            toProgress = 50;
            while (displayProgress < toProgress)
            {
                LoadingGame.UpdatePercent(++displayProgress);
                yield return new WaitForEndOfFrame();
            }

            float gap = Time.time - timeStart;
            // This spreads the 30 steps from 50 to 80 so the load reaches about 2.5 s. For
            // example, if the first phase took 0.9 s, timegap is 1.6 and each step waits about
            // 0.053 s. If 2.5 s has already passed, the steps don't wait.
            float timegap = Mathf.Max(0, 2.5f - gap);

            toProgress = 80;
            while (displayProgress < toProgress)
            {
                LoadingGame.UpdatePercent(++displayProgress);
                yield return new WaitForSeconds(timegap / 30f);
            }

            LoadingGame.LoadingOver();
            // Polls every frame until LoadingGame reports a non-zero WinId; this wait has no time
            // limit.
            while (LoadingGame.WinId == 0)
            {
                yield return null;
            }

            toProgress = 90;
            while (displayProgress < toProgress)
            {
                LoadingGame.UpdatePercent(++displayProgress);
                yield return new WaitForSeconds(0.05f);
            }
            LoadingGame.ShowWinner();
            yield return new WaitForSeconds(0.3f);

            // Activation is released only here, and the loop waits until the additive scene has
            // fully loaded.
            op.allowSceneActivation = true;
            while (!op.isDone)
            {
                yield return null;
            }

            // WaitForEndOfFrame ignores timeScale, so the bar still reaches 100 while time is
            // frozen. A WaitForSeconds here would never finish. Time resumes right after GotoGame.
            Time.timeScale = 0;
            toProgress = 100;
            while (displayProgress < toProgress)
            {
                LoadingGame.UpdatePercent(++displayProgress);
                yield return new WaitForEndOfFrame();
            }
            LoadingGame.GotoGame();
            Time.timeScale = 1;
            // The wait ends when the init callback has arrived, when init is no longer running, or
            // when more than maxWaitTime has passed since Awake. Because the bound is measured
            // from Awake, it counts the whole loading sequence.
            while (!PayBuildPayManage.Instance.isInitCallBacked && PayBuildPayManage.Instance.isIniting && Time.time - awakeTime <= maxWaitTime)
            {
                yield return 0;
            }
            // Cleared however the wait ended, including a timeout.
            PayBuildPayManage.Instance.isIniting = false;
        }


        void PlayMedia()
        {
            mediaPlayer.Play();
            Debug.LogWarning("Play Movie ~~~~~~~~~~~~~");
        }
        IEnumerator PlayMovie()
        {
            Handheld.PlayFullScreenMovie("StartMovie.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            Debug.Log("Play Movie is finish~~~~~~~~~~~~~");
        }

    }
}
