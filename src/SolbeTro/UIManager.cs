/*
 * Scene-level UI manager. Awake loads ConfigData. Start takes the UIContext from the inspector-set
 * ContextHolder and, when OpenMusic is set, opens the back UI through SceneInMgr and plays the
 * BG_UI music. SetPage forwards page changes to that context. The static Tip shows message window
 * 0 with an optional callback that runs when WinManager closes it. Escape triggers the platform
 * exit, and pausing or quitting closes the database and saves role data.
 */
using CustomET;
using SolbeTro;
using Slash.Unity.DataBind.Core.Presentation;
using Slash.Unity.DataBind.UI.Presentation.Context;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// UI界面 管理器
    /// </summary>
    public class UIManager : MonoSingletonBase<UIManager>
    {
        // 游戏内存在的上下文的持有者 
        [Tooltip("游戏内存在的上下文的持有者")]
        public ContextHolder ContextHolder;

        /// <summary>
        /// 是否打开音乐
        /// </summary>
        public bool OpenMusic;
        

        // 游戏上下文 
        private UIContext Context;
        
        /// <summary>
        /// 游戏启动
        /// </summary>
        private void Awake()
        {
            Init();
        }

        /// <summary>
        /// 游戏启动
        /// </summary>
        private void Start()
        {
            // The "as" cast gives null when the holder's context is not a UIContext. SetPage
            // called before Start also finds Context null.
            Context = ContextHolder.Context as UIContext;
            if (OpenMusic)
            {
                MonoSingletonBase<SceneInMgr>.Instance.OpenBackUI();
            }

            if (OpenMusic)
            {
                AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_UI);
            }
        }
        private static bool fristStartMusic = true;
        void startBgMusic() {
            AudioManger.Instance.PlayMusic(AudioManger.MusicName.BG_UI);
        }
        public override void Init()
        {
            Singleton<ConfigData>.Instance.Init();
        }
        /// <summary>
        /// 设置Page
        /// </summary>
        /// <param name="page"></param>
        public void SetPage(string page)
        {
            Context.SetPage(page);
        }

        /// <summary>
        /// 提示
        /// </summary>
        /// <param name="text"></param>
        public static void Tip(string text,System.Action finishCallBack=null)
        {
            // The callback is stored before the window opens, and WinManager runs and clears it in
            // CloseWin. A second Tip before the window closes replaces the first callback.
            MonoSingletonBase<WinManager>.Instance.finishCallBack = finishCallBack;
            MonoSingletonBase<WinManager>.Instance.OpenWin(0, text);
        }

        /// <summary>
        /// 每帧调
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                AndroidIFConnecter.Instance.ExitGame();
            }
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        public void Quit()
        {
            Debug.LogError("Quit");
            Application.Quit();
        }

        private void OnApplicationPause(bool Status)
        {
            // Only Status true, the app going into the background, runs the same shutdown as
            // OnApplicationQuit; resuming does nothing here.
            if (Status)
            {
                Singleton<DBMgr>.Instance.Close();
                Singleton<RoleModel>.Instance.SaveInfoWhenOut();
            }
        }

        private void OnApplicationQuit()
        {
            Singleton<DBMgr>.Instance.Close();
            Singleton<RoleModel>.Instance.SaveInfoWhenOut();
        }
    }
}
