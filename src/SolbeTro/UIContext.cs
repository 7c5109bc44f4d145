/*
 * Holds the data-bound UI state: current page, role, level, currencies, piece counts, partner,
 * mount, volumes and several flags, each backed by a Property field. Construction registers the
 * instance with ContextMgr, and Init attaches handlers, keyed by property name, that pass most
 * values to DBMgr.SaveGameInfo as strings. Navigation goes through SetPage and ReturnLastPage.
 * They keep a stack of earlier pages and route each change through CheckPageChange, so the
 * tutorial flags in GlobalVarMgr update before Page is assigned. Some setters also push their
 * value to other systems, such as the achievement check and the audio volumes.
 */
using System.Collections.Generic;
using CustomET;
using DG.Tweening;
using SolbeTro;
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 界面数据集
    /// </summary>
    public class UIContext : Slash.Unity.DataBind.Core.Data.Context
    {
        /// <summary>
        /// 当前界面
        /// </summary>
        private readonly Property<string> pageProperty = new Property<string>();

        /// <summary>
        /// 上一个界面
        /// </summary>
        private readonly Property<string> lastPageProperty = new Property<string>();

        /// <summary>
        /// 当前角色
        /// </summary>
        private readonly Property<int> roleIdProperty = new Property<int>();

        /// <summary>
        /// 等级
        /// </summary>
        private readonly Property<int> levelProperty = new Property<int>();

        /// <summary>
        /// 使用获取等级
        /// </summary>
        private readonly Property<bool> uselevelTempProperty = new Property<bool>();

        /// <summary>
        /// 经验百分比
        /// </summary>
        private readonly Property<float> percentProperty = new Property<float>();

        /// <summary>
        /// 体力
        /// </summary>
        private readonly Property<int> powerProperty = new Property<int>();

        /// <summary>
        /// 体力上限
        /// </summary>
        private readonly Property<int> powerLimitProperty = new Property<int>();

        /// <summary>
        /// 金币
        /// </summary>
        private readonly Property<int> goldProperty = new Property<int>();

        /// <summary>
        /// 宝石
        /// </summary>
        private readonly Property<int> gemProperty = new Property<int>();

        /// <summary>
        /// 幸运转盘
        /// </summary>
        private readonly Property<int> LuckProperty = new Property<int>();

        /// <summary>
        /// 荣耀
        /// </summary>
        private readonly Property<int> gloryProperty = new Property<int>();

        /// <summary>
        /// 时装碎片数量
        /// </summary>
        private readonly Property<int> dressPieceCountProperty = new Property<int>();

        /// <summary>
        /// 伙伴碎片数量
        /// </summary>
        private readonly Property<int> PartnerPieceCountProperty = new Property<int>();

        /// <summary>
        /// 当前伙伴
        /// </summary>
        private readonly Property<int> partnerProperty = new Property<int>();

        /// <summary>
        /// 当前坐骑
        /// </summary>
        private readonly Property<int> mountProperty = new Property<int>();

        /// <summary>
        /// 背景音乐
        /// </summary>
        private readonly Property<float> gameyinyueProperty = new Property<float>();

        /// <summary>
        /// 游戏音效
        /// </summary>
        private readonly Property<float> gameyinxiaoProperty = new Property<float>();

        /// <summary>
        /// Backs SkillOpen, which Init saves under the key "SkillOpen".
        /// </summary>
        private readonly Property<bool> skillOpenProperty = new Property<bool>();

        /// <summary>
        /// Backs OpenGift; unlike most values here, it has no save handler in Init.
        /// </summary>
        private readonly Property<bool> openGiftProperty = new Property<bool>();

        /// <summary>
        /// 记录上一个页面
        /// </summary>
        public Stack<string> lastPages = new Stack<string>();

        /// <summary>
        /// Each new UIContext replaces ContextMgr's UI reference, so other code reaching the UI
        /// through ContextMgr gets the most recently constructed instance.
        /// </summary>
        public UIContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.UI = this;
        }

        /// <summary>
        /// 初始化绑定监听
        /// </summary>
        public override void Init()
        {
            // Most handlers save under the property's own name. The exceptions are RoleId, saved
            // as "CurRoleId"; Level, saved as "GameLevel"; and Percent, saved as "GameExp". Every
            // value is stored through ToString, so numbers and bools are kept as text and must be
            // parsed back when read.
            RegisterListener("RoleId", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("CurRoleId", o.ToString());
            });
            RegisterListener("Level", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("GameLevel", o.ToString());
            });
            RegisterListener("Percent", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("GameExp", o.ToString());
            });
            RegisterListener("Power", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("Power", o.ToString());
            });
            RegisterListener("Gold", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("Gold", o.ToString());
            });

            RegisterListener("Gem", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("Gem", o.ToString());
            });
            RegisterListener("Glory", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("Glory", o.ToString());
            });
            RegisterListener("Luck", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("Luck", o.ToString());
            });
            RegisterListener("DressPieceCount", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("DressPieceCount", o.ToString());
            });
            RegisterListener("PartnerPieceCount", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("PartnerPieceCount", o.ToString());
            });
            RegisterListener("Partner", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("Partner", o.ToString());
            });
            RegisterListener("Mount", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("Mount", o.ToString());
            });
            RegisterListener("Gameyinyue", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("Gameyinyue", o.ToString());
            });
            RegisterListener("Gameyinxiao", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("Gameyinxiao", o.ToString());
            });
            RegisterListener("SkillOpen", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("SkillOpen", o.ToString());
            });
            RegisterListener("PowerLimit", o =>
            {
                Singleton<DBMgr>.Instance.SaveGameInfo("PowerLimit", o.ToString());
            });
            RegisterListener("Page", o =>
            {
                if (GlobalVarMgr.loadingSceneType == LoadingType.type_UIScene)
                {
                    var mainUIScene = GameObject.Find("MainUIScene");
                    if (mainUIScene)
                    {
                    }
                }
            });
        }



        /// <summary>
        /// 角色ID
        /// </summary>
        public int RoleId
        {
            get { return roleIdProperty.Value; }
            set { roleIdProperty.Value = value; }
        }


        /// <summary>
        /// 角色等级
        /// </summary>
        public int Level
        {
            get { return levelProperty.Value; }
            set {
                // The level is stored first and then passed to the achievement check, so the check
                // runs after the context already holds the new value. Every assignment runs the
                // check, even one that repeats the current level.
                levelProperty.Value = value;
                MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.ZhangHaoShengJiDao,value);
            }
        }
        
        /// <summary>
        /// 经验百分比
        /// </summary>
        public float Percent
        {
            get { return percentProperty.Value; }
            set { percentProperty.Value = value; }
        }

        /// <summary>
        /// 体力
        /// </summary>
        public int Power
        {
            get { return powerProperty.Value; }
            set { powerProperty.Value = value; }
        }

        /// <summary>
        /// 体力上限
        /// </summary>
        public int PowerLimit
        {
            get { return powerLimitProperty.Value; }
            set { powerLimitProperty.Value = value; }
        }

        /// <summary>
        /// 金币数量
        /// </summary>
        public int Gold
        {
            get { return goldProperty.Value; }
            set { goldProperty.Value = value; }
        }

        /// <summary>
        /// 宝石数量
        /// </summary>
        public int Gem
        {
            get { return gemProperty.Value; }
            set { gemProperty.Value = value; }
        }

        /// <summary>
        /// 荣耀数量
        /// </summary>
        public int Glory
        {
            get { return gloryProperty.Value; }
            set { gloryProperty.Value = value; }
        }

        /// <summary>
        /// 幸运强化数量
        /// </summary>
        public int Luck
        {
            get { return LuckProperty.Value; }
            set { LuckProperty.Value = value; }
        }

        /// <summary>
        /// 时装碎片数量
        /// </summary>
        public int DressPieceCount
        {
            get { return dressPieceCountProperty.Value; }
            set { dressPieceCountProperty.Value = value; }
        }

        /// <summary>
        /// 伙伴碎片数量
        /// </summary>
        public int PartnerPieceCount
        {
            get { return PartnerPieceCountProperty.Value; }
            set { PartnerPieceCountProperty.Value = value; }
        }

        /// <summary>
        /// 伙伴Id
        /// </summary>
        public int Partner
        {
            get { return partnerProperty.Value; }
            set { partnerProperty.Value = value; }
        }

        /// <summary>
        /// 坐骑Id
        /// </summary>
        public int Mount
        {
            get { return mountProperty.Value; }
            set { mountProperty.Value = value; }
        }
        /// <summary>
        /// 背景音乐
        /// </summary>
        public float Gameyinyue
        {
            get { return gameyinyueProperty.Value; }
            set {
                gameyinyueProperty.Value = value;
                // Assigning also applies the value to AudioManger's music volume, so the stored
                // setting and the playing volume match.
                AudioManger.Instance.MusicVolume = value;
            }
        }
        /// <summary>
        /// 游戏音效
        /// </summary>
        public float Gameyinxiao
        {
            get { return gameyinxiaoProperty.Value; }
            set
            {
                gameyinxiaoProperty.Value = value;
                // As with Gameyinyue, the stored value is applied straight to AudioManger's
                // sound-effect volume.
                AudioManger.Instance.SoundVolume = value;
            }
        }

        /// <summary>
        /// 是否开启技能栏
        /// </summary>
        public bool SkillOpen {
            get { return skillOpenProperty.Value; }
            set { skillOpenProperty.Value = value; }
        }

        /// <summary>
        /// 可扫荡：直接获得目标等级
        /// </summary>
        public bool uselevelTemp {
            get { return uselevelTempProperty.Value; }
            set { uselevelTempProperty.Value = value; }
        }


        /// <summary>
        /// 角色 当前新手礼包可见
        /// </summary>
        public bool OpenGift {
            get { return openGiftProperty.Value; }
            set { openGiftProperty.Value = value; }
        }

        /// <summary>
        /// 界面
        /// </summary>
        public string Page
        {
            get { return pageProperty.Value; }
            set {
                pageProperty.Value = value;
            }
        }


        /// <summary>
        /// 上一个界面
        /// </summary>
        public string LastPage
        {
            get { return lastPageProperty.Value; }
            set
            {
                lastPageProperty.Value = value;
            }            
        }

        /// <summary>
        /// 设置界面
        /// </summary>
        /// <param name="newPage"></param>
        public void SetPage(string newPage)
        {
            // A null page, or the page already shown, is ignored: nothing is pushed and no guide
            // step is queued. For example, SetPage("MainUI") while on MainUI leaves lastPages
            // unchanged.
            if (newPage == null || newPage == Page)
            {
                return;
            }

            MonoSingletonBase<RefreshController>.Instance.CheckRefresh();
            // The outgoing page is pushed before Page changes, so that ReturnLastPage can restore
            // it.
            lastPages.Push(Page);
            // Queues CanGuide.SetCanGuide on ShowSequenceMgr once for each real page change.
            ShowSequenceMgr.Instance.Push(MonoSingletonBase<CanGuide>.Instance.SetCanGuide);
            // Must run before the assignment below, because it reads the outgoing page from Page
            // as its lastPage argument.
            CheckPageChange(newPage, Page);
            Page = newPage;
        }

        public void PushSetPage(object o)
        {
            // The argument is cast to string. A non-string argument throws InvalidCastException,
            // while null passes through and is then ignored by SetPage.
            SetPage((string)o);
        }


        public void ShowPowerShop()
        {
            // Opens the power shop through UIControllerMono, passing null to Show.
            MonoSingletonBase<UIControllerMono>.Instance.PowerShopMono.Show(null);
        }

      

        /// <summary>
        /// Goes back one page without pushing the current page, so repeated calls walk down the
        /// stack. Example: MainUI, then SetPage("RoleUI") pushes MainUI, then
        /// SetPage("SelectLevelUI") pushes RoleUI. Two calls then pop RoleUI and MainUI in that
        /// order. There is no same-page check, so CheckPageChange runs even when the target equals
        /// the current page.
        /// </summary>
        public void ReturnLastPage(object o=null)
        {
            // Unlike SetPage, the guide step is queued on every call, including when the target is
            // the page already shown.
            ShowSequenceMgr.Instance.Push(MonoSingletonBase<CanGuide>.Instance.SetCanGuide);
            if (lastPages.Count > 0)
            {
                string lastPage = lastPages.Pop();
                // A null or empty entry on the stack falls back to MainUI instead of setting an
                // empty page.
                if (lastPage == null||lastPage==string.Empty)
                {
                    lastPage = "MainUI";
                }
                CheckPageChange(lastPage, Page);
                Page = lastPage;
            }
            else
            {
                // With no history left, the target is MainUI. CheckPageChange still runs even if
                // MainUI is already shown.
                CheckPageChange("MainUI", Page);
                Page = "MainUI";
            }
        }


        public void ShowGiftPack(object id) {
            // id must be a string. It is converted with ToInt before PopWinManager shows that gift
            // pack.
            MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(((string) id).ToInt());
        }

        public void ShowGiftPackUseGuideHand(object id) {
            // The guide-hand flag is set on the fetched context before Show, so the window opens
            // with it already on. The window comes from the context's own window field.
            GiftPackContext context = Singleton<GiftPackModel>.Instance.GetContext(((string) id).ToInt());
            context.isUseGuideHand = true;
            MonoSingletonBase<PopWinManager>.Instance.Show(context.window,context);
        }


        public void ShowGiftPackThreeYuan() {
            // Delegates straight to PayControl.
            Singleton<PayControl>.Instance.ShowGiftPackThreeYuan();
        }

        /// <summary>
        /// 新手引导特殊处理：
        /// 在默认的主界面【武将入口】首次进入时使用了【接受任务】和【返回主城】
        /// 之后再想看武将界面就在武将入口那里无法显示武将界面，需要手动返回主城才可以【每个机型上都会出现】
        /// </summary>
        /// <param name="curPage"></param>
        /// <param name="lastPage"></param>
        private void CheckPageChange(string curPage, string lastPage)
        {
            // Leaving SelectLevelUI or RoleUI for the first time clears that page's first-visit
            // flag; later exits find it already false and change nothing.
            if ("SelectLevelUI"==lastPage&& GlobalVarMgr.isFirstIntoSelectLevelUIPage)
            {
                GlobalVarMgr.isFirstIntoSelectLevelUIPage = false;
            }
            if ("RoleUI"==lastPage&& GlobalVarMgr.isFirstIntoRoleUIPage)
            {
                GlobalVarMgr.isFirstIntoRoleUIPage = false;
            }
            // Counts every entry into RoleUI, whether it comes from SetPage or from
            // ReturnLastPage.
            if ("RoleUI" == curPage)
            {
                GlobalVarMgr.intoRoleUIPageCount++;
            }
            // "Default" is never recorded as the first UI. The first other page shown becomes
            // firstUIPage, and isFirstIntoUI is cleared once a different page is entered. For
            // example, RoleUI then MainUI clears it on MainUI.
            if (curPage != "Default")
            {
                if (GlobalVarMgr.firstUIPage == string.Empty)
                {
                    GlobalVarMgr.firstUIPage = curPage;
                }
                else
                {
                    if (GlobalVarMgr.firstUIPage != curPage && GlobalVarMgr.isFirstIntoUI)
                    {
                        GlobalVarMgr.isFirstIntoUI = false;
                        Debug.LogWarning("GlobalVarMgr.isFirstIntoUI:" + GlobalVarMgr.isFirstIntoUI);
                    }
                }              
            }
        }

    }
}
