/*
 * Drives the new-player guide. Each frame, Update calls Show unless the guide is finished, a step
 * is already showing, or CanGuide blocks it. Show picks a step from the current UI page and from
 * which levels are passed. A step either highlights a go button through the shared HighlightMask
 * or opens one of the guide panels via ShowGuide, and either way sets IsGuiding, which holds
 * Update off until a touch or the panel clears it. TouchEvent is subscribed to the mask while this
 * component is enabled and ends a step when the highlighted button is touched. The finished flag
 * is read from stored game info at Start and saved once the last step is passed.
 */
using CustomET;
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    /// <summary>
    /// 引导系统
    /// </summary>
    public class GuideControl : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; the guide panels reach the mask and IsGuiding through it.
        /// </summary>
        public static GuideControl Instance;

        /// <summary>
        /// Loaded from the stored "IsGuideOver" value in Start; while true, Update does nothing.
        /// </summary>
        bool isGuideOver = false;

        /// <summary>
        /// True while a step is on screen, which keeps Update from starting another step until a
        /// touch or a hidden panel sets it back to false.
        /// </summary>
        bool isGuiding = false;

        GuideRoleLevelUpUI scGuideRoleLevelUpUI;

        GuidePartnerUI scGuidePartnerUI;

        GuideNewRoleUI scGuideNewRoleUI;

        /// <summary>
        /// Public so the guide panels can highlight their own buttons and listen for touches on the
        /// same mask.
        /// </summary>
        public HighlightMask scHighlightMask;

        /// <summary>
        /// Component on this object that runs the FirstGame step; it is added the first time that
        /// step is shown.
        /// </summary>
        GuideBase scGuide;

        /// <summary>
        /// Last step passed to ShowGuide; TouchEvent uses it to route touches during PartnerChoose.
        /// </summary>
        GuideState nowGuide = GuideState.Null;

        #region Var

        /// <summary>
        /// Go buttons on the main page and the level-select page; touching either one ends the
        /// current step.
        /// </summary>
        GameObject mainUIButton;

        GameObject selectUIButon;

        /// <summary>
        /// 小鸟界面的Content
        /// </summary>
        public GameObject partnerContent;

        /// <summary>
        /// 伙伴界面返回按钮
        /// </summary>
        GameObject partnerBackButton;

        #endregion

        void Awake()
        {
            Instance = this;
            // All paths are fixed. If the Canvas or any child is missing, Find returns null and
            // the dereference throws here.
            GameObject canvas = GameObject.Find("Canvas");

            mainUIButton = canvas.transform.Find("MainUI/Main/RightPanel/btngo").gameObject;
            selectUIButon = canvas.transform.Find("SelectLevelUI/SelectLevel/RightPanel/Bottom/ToGo").gameObject;


            scGuideRoleLevelUpUI = canvas.transform.Find("Guide/RoleUI").GetComponent<GuideRoleLevelUpUI>();
            scGuidePartnerUI = canvas.transform.Find("Guide/PartnerUI").GetComponent<GuidePartnerUI>();
            scGuideNewRoleUI = canvas.transform.Find("Guide/NewRoleUI").GetComponent<GuideNewRoleUI>();

            // Reuses a HighlightMask already on this object or adds one; Awake runs before
            // OnEnable, so the mask exists when OnEnable subscribes.
            scHighlightMask = transform.gameObject.GetComponent<HighlightMask>();
            if (scHighlightMask == null)
                scHighlightMask = transform.gameObject.AddComponent<HighlightMask>();



        }

        void Start()
        {

            // Any stored value other than 0 counts as finished.
            IsGuideOver = Singleton<DBMgr>.Instance.GetGameInfo("IsGuideOver").ToInt() == 0 ? false : true;
        }

        void OnEnable()
        {
            scHighlightMask.TouchButtonEvent += TouchEvent;
        }

        void OnDisable()
        {
            // Unsubscribing keeps a disabled controller from reacting to mask touches and leaves
            // no handler behind on the mask.
            scHighlightMask.TouchButtonEvent -= TouchEvent;
        }

        void Update()
        {
            if (IsGuideOver)
                return;

            if (IsGuiding)
                return;

            if (!MonoSingletonBase<CanGuide>.Instance.canGuide)
                return;

            // Runs every frame until a step sets IsGuiding. On pages other than MainUI and
            // SelectLevelUI, or when no step applies, it does nothing and tries again on the next
            // frame.
            Show(true);
        }

        public void Show(bool isShow)
        {

            // Show(false) does nothing.
            if (isShow)
            {

                if (ContextMgr.Instance.UI.Page == "MainUI")
                {
                    MainLogic();
                }
                else if (ContextMgr.Instance.UI.Page == "SelectLevelUI")
                {
                    SelectLogic();
                }
            }
        }

        private void MainLogic()
        {

            // The main page has only one step: point at the go button while level 2 is unpassed.
            // After that, this page shows nothing.
            if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(2))
            {
                scHighlightMask.SetMask(mainUIButton, null, transform.gameObject, true, 1);
                IsGuiding = true;
            }
        }

        private void SelectLogic()
        {
            /* 新手引导--未通过第一关 */
            if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(1))
            {
                // FirstGame does not set IsGuiding inside ShowGuide, so it is set here.
                ShowGuide(GuideState.FirstGame);
                IsGuiding = true;
            }
            /* 新手引导--启动升级引导 */
            else if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(2))
            {
                // Steps are chosen by the first unpassed level among 1 to 4. For example, if level
                // 1 is passed and level 2 is not, and some role is above level 1, the go button is
                // highlighted instead of showing the level-up panel.
                bool isNeedShowRoleLevelGuide = true;

                // The level-up step is shown only when no role is above level 1; an empty role
                // list also shows it.
                for (int i = 0; i < Singleton<RoleModel>.Instance.RoleList.Count; i++)
                {
                    if (Singleton<RoleModel>.Instance.RoleList[i].Level > 1)
                    {
                        isNeedShowRoleLevelGuide = false;
                        break;
                    }
                }

                if (isNeedShowRoleLevelGuide)
                {
                    ShowGuide(GuideState.RoleLevelUp);
                }
                else
                {
                    scHighlightMask.SetMask(selectUIButon, null, transform.gameObject, true, 1);
                    IsGuiding = true;
                }
            }
            /* 新手引导--小鸟引导 */
            else if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(3))
            {
                // The Partner step appears only when the player owns no partner; otherwise the go
                // button is highlighted, with the current page name passed to the mask.
                if (Singleton<PartnerModel>.Instance.GetPartnerCount() <= 0)
                {
                    ShowGuide(GuideState.Partner);
                }
                else
                {
                    scHighlightMask.SetMask(selectUIButon, null, transform.gameObject, true, 1, false, ContextMgr.Instance.UI.Page);
                    IsGuiding = true;
                }

            }
            /* 新手引导--强制引导玩家复活 */
            else if (!Singleton<SelectLevelModel>.Instance.IsPassLevel(4))
            {
                scHighlightMask.SetMask(selectUIButon, null, transform.gameObject, true, 1);
                IsGuiding = true;
            }
            /* 新手引导--强制引导玩家进入骆驼关 */
            else if (Singleton<SelectLevelModel>.Instance.IsPassLevel(4))
            {
                // Reached once levels 1 to 4 are passed. While GetLevelType(4) is below 3, the
                // guide keeps steering to level 4; otherwise the finished flag is saved.
                if (Singleton<SelectLevelModel>.Instance.GetLevelType(4) < 3)
                {
                    // If role 4 is below level 5, the NewRole panel is shown; otherwise the
                    // current level is set to 4 and the go button is highlighted.
                    if (Singleton<RoleModel>.Instance.RoleList[4].Level < 5)
                    {
                        ShowGuide(GuideState.NewRole);
                    }
                    else
                    {
                        Singleton<SelectLevelModel>.Instance.SetCurLevel(4);
                        scHighlightMask.SetMask(selectUIButon, null, transform.gameObject, true, 1);
                        IsGuiding = true;
                    }
                }
                else
                {
                    Singleton<DBMgr>.Instance.SaveGameInfo("IsGuideOver", "1");
                    // Re-reads the stored value, so the cached flag matches storage and Update
                    // stops starting steps.
                    IsGuideOver = Singleton<DBMgr>.Instance.GetGameInfo("IsGuideOver").ToInt() == 0 ? false : true;
                }
            }
        }


        public void ShowGuide(GuideState guideState)
        {
            // Recorded before the switch, even for Null, so TouchEvent always sees the latest
            // step.
            nowGuide = guideState;

            switch (guideState)
            {
                case GuideState.Null:
                    break;
                case GuideState.FirstGame:
                    scGuide = transform.gameObject.GetComponent<GuideFirstGame>();
                    if (scGuide == null)
                        scGuide = transform.gameObject.AddComponent<GuideFirstGame>();
                    scGuide.Show(true);
                    break;
                case GuideState.RoleLevelUp:
                    // The panel's own Show also sets IsGuiding; setting it again here leaves the
                    // flag true even if that changes.
                    scGuideRoleLevelUpUI.Show(true);
                    IsGuiding = true;
                    break;
                case GuideState.Partner:
                    scGuidePartnerUI.Show(true);
                    IsGuiding = true;
                    break;
                case GuideState.PartnerChoose:
                    // Switches to the partner page first, so the back button can be found under
                    // PartnerUI by its fixed path before partnerContent is highlighted.
                    UIManager.Instance.SetPage("PartnerUI");
                    GameObject canvas = GameObject.Find("Canvas");
                    GameObject partnerUI = canvas.transform.Find("PartnerUI").gameObject;
                    GameObject partner = partnerUI.transform.Find("Partner").gameObject;
                    GameObject topPanel = partner.transform.Find("TopPanel").gameObject;
                    partnerBackButton = topPanel.transform.Find("CloseBtn").gameObject;
                    scHighlightMask.SetMaskPartnerChoose(0.8f, partnerContent, null, transform.gameObject, true, 1);
                    IsGuiding = true;
                    break;
                case GuideState.NewRole:
                    scGuideNewRoleUI.Show(true);
                    IsGuiding = true;
                    break;
            }
        }


        private void TouchEvent(GameObject go)
        {

            if (go == mainUIButton)
            {
                IsGuiding = false;
            }
            else if (go == selectUIButon)
            {
                IsGuiding = false;
            }
            else
            {

                // During PartnerChoose the step has two stages: touching the first child of
                // partnerContent moves the highlight to the back button, and touching the back
                // button ends the step.
                if (nowGuide == GuideState.PartnerChoose)
                {
                    if (go == partnerContent.transform.GetChild(0).gameObject)
                    {
                        scHighlightMask.SetMask(partnerBackButton, null, transform.gameObject, true, 1);
                    }
                    else if (go == partnerBackButton)
                    {
                        IsGuiding = false;
                    }
                }

            }
        }

        #region 获取

        /// <summary>
        ///  是否正在引导
        /// </summary>
        public bool IsGuiding
        {
            get { return isGuiding; }
            set { isGuiding = value; }
        }

        /// <summary>
        /// 引导是否完成
        /// </summary>
        public bool IsGuideOver
        {
            get { return isGuideOver; }
            set { isGuideOver = value; }
        }


        /// <summary>
        /// 获取引导是否完成
        /// </summary>
        public bool GetIsGuideOver()
        {
            // Reads storage directly, whereas the IsGuideOver property returns the cached field.
            int isGuideOver = Singleton<DBMgr>.Instance.GetGameInfo("IsGuideOver").ToInt();

            if (isGuideOver == 0)
                return false;

            return true;
        }
        #endregion


        /// <summary>
        /// 当前引导状态
        /// </summary>
        public enum GuideState
        {
            /// <summary>
            /// Null is also the starting value of nowGuide, and ShowGuide does nothing for it.
            /// Members without a number continue the sequence, so PartnerChoose is 4 and NewRole is
            /// 5.
            /// </summary>
            Null = 0,
            /// <summary>
            /// 游戏第一关
            /// </summary>
            FirstGame = 1,
            /// <summary>
            /// 主角强化
            /// </summary>
            RoleLevelUp = 2,
            /// <summary>
            /// 伙伴
            /// </summary>
            Partner = 3,
            /// <summary>
            /// 伙伴选择--第三关
            /// </summary>
            PartnerChoose ,
            /// <summary>
            /// 角色解锁展示--第五关
            /// </summary>
            NewRole
        }
    }
}
