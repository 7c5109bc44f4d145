/*
 * Remembers which UI page to open when returning to the UI scene, persists across scene loads, and
 * falls back to MainUI after each use.
 */
using CustomET;
using UnityEngine;
using DG.Tweening;
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class SceneInMgr : MonoSingletonBase<SceneInMgr>
    {
        public bool IsReturnFromSelectLevel = false;

        private string UiName = "MainUI";

        void Awake()
        {
            Init();
            Object.DontDestroyOnLoad(this);
        }

        public override void Init()
        {

        }

        // Use this for initialization
        void Start()
        {

        }

        public void SetBackUI(string uiName)
        {
            // In the UI scene an empty name falls back to MainUI; otherwise the name is stored as
            // given.
            if (GlobalVarMgr.loadingSceneType == LoadingType.type_UIScene && string.IsNullOrEmpty(uiName))
            { //测试时，默认UI为主界面
                UiName = "MainUI";
            }
            else
            {
                UiName = uiName;
            }
        }

        public void OpenBackUI()
        {
            if (UiName == "SelectLevelUI")
            {
                IsReturnFromSelectLevel = true;
            }
            UIManager.Instance.SetPage(UiName);
            //初始化
            UiName = "MainUI";
        }


    }
}
