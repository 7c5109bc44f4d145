/*
 * Central registry of data-binding contexts. Each setter stores the context and fills it at once,
 * either from saved GameInfo values or through the matching model's Init. The lazy getters
 * construct a context but do not store it; they return a non-null value only if construction
 * assigns itself through the setter.
 */
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 数据集管理：各界面的数据集在构造时登记到这里
    /// </summary>
    public class ContextMgr : MonoSingletonBase<ContextMgr>
    {
        /// <summary>
        /// 界面数据集（UIContext 构造时登记，登记时读回保存的账号数据）
        /// </summary>
        public UIContext UI
        {
            get { return ui; }
            set
            {
                ui = value;
                DBMgr db = Singleton<DBMgr>.Instance;
                ui.RoleId = db.GetGameInfo("CurRoleId").ToInt();
                ui.Level = db.GetGameInfo("GameLevel").ToInt();
                // Percent and both volumes use float.Parse, which throws on a missing value or on
                // text that does not parse in the current culture. The ToInt and ToBool fields
                // fall back to 0 or false instead.
                ui.Percent = float.Parse(db.GetGameInfo("GameExp"));
                ui.Power = db.GetGameInfo("Power").ToInt();
                ui.PowerLimit = db.GetGameInfo("PowerLimit").ToInt();
                ui.Gold = db.GetGameInfo("Gold").ToInt();
                ui.Gem = db.GetGameInfo("Gem").ToInt();
                ui.Glory = db.GetGameInfo("Glory").ToInt();
                ui.Luck = db.GetGameInfo("Luck").ToInt();
                ui.DressPieceCount = db.GetGameInfo("DressPieceCount").ToInt();
                ui.PartnerPieceCount = db.GetGameInfo("PartnerPieceCount").ToInt();
                ui.Partner = db.GetGameInfo("Partner").ToInt();
                ui.Mount = db.GetGameInfo("Mount").ToInt();
                ui.Gameyinyue = float.Parse(db.GetGameInfo("Gameyinyue"));
                ui.Gameyinxiao = float.Parse(db.GetGameInfo("Gameyinxiao"));
                // The default is stored as "False"; ToBool also accepts numeric text.
                ui.SkillOpen = db.GetGameInfo("SkillOpen").ToBool();
            }
        }

        private UIContext ui;

        /// <summary>
        /// 主界面数据集（MainUIContext 构造时登记，登记时读入当前角色）
        /// </summary>
        public MainUIContext Main
        {
            get { return main; }
            set
            {
                main = value;
                // The main context needs RoleModel's current role as soon as it is registered.
                main.UpdateRole(Singleton<RoleModel>.Instance.GetCurRoleInfo());
            }
        }

        private MainUIContext main;

        /// <summary>
        /// 角色界面数据集（RoleContext 构造时登记，未打开角色界面时为空）
        /// </summary>
        public RoleContext Role;

        private ShopContext shop;
        private PartnerContext partner;
        private TimeLimitsTaskContext timeLimitsTask;
        private SelectLevelUIContext selectLevel;

        /// <summary>
        /// 商城数据集：每个登记的数据集由 ShopModel.Init 填充；没有登记时新建一个
        /// </summary>
        public ShopContext Shop
        {
            get
            {
                if (shop == null)
                {
                    // The result is discarded. If construction does not register through Shop's
                    // setter, this getter returns null.
                    new ShopContext();
                }
                return shop;
            }
            set
            {
                shop = value;
                // Init runs after the field is set, so it can reach the context that was just
                // registered.
                Singleton<ShopModel>.Instance.Init();
            }
        }

        /// <summary>
        /// 伙伴界面数据集：每个登记的数据集由 PartnerModel.Init 填充
        /// </summary>
        public PartnerContext Partner
        {
            // No lazy creation here: this stays null until a PartnerContext is assigned.
            get { return partner; }
            set
            {
                partner = value;
                Singleton<PartnerModel>.Instance.Init();
            }
        }

        /// <summary>
        /// 限时任务数据集：每个登记的数据集由 TimeLimitsTaskModel.Init 填充；没有登记时新建一个
        /// </summary>
        public TimeLimitsTaskContext TimeLimitsTask
        {
            get
            {
                if (timeLimitsTask == null)
                {
                    // Same pattern as Shop: the new object reaches timeLimitsTask only through the
                    // setter.
                    new TimeLimitsTaskContext();
                }
                return timeLimitsTask;
            }
            set
            {
                timeLimitsTask = value;
                Singleton<TimeLimitsTaskModel>.Instance.Init();
            }
        }

        /// <summary>
        /// 选关数据集：跑酷场景也读当前关卡，没有登记时按保存的关卡新建一个
        /// </summary>
        public SelectLevelUIContext SelectLevel
        {
            get
            {
                if (selectLevel == null)
                {
                    new SelectLevelUIContext();
                }
                return selectLevel;
            }
            // Unlike the other setters, this one runs no initialization.
            set { selectLevel = value; }
        }
    }
}
