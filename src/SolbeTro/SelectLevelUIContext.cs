/*
 * Bindable data for the level-select screen: the current level and chapter, which SelectLevelModel
 * fills in, and the action that starts a run. On construction it registers itself on ContextMgr
 * and then has the model select the saved level.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine.SceneManagement;

namespace SolbeTro
{
    /// <summary>
    /// 选关界面数据集：当前关卡、当前章节，开始关卡
    /// </summary>
    public class SelectLevelUIContext : Context
    {
        /// <summary>
        /// 每次进入关卡消耗的体力
        /// </summary>
        public int powerCost = 5;

        private readonly Property<CurLevelContext> curLevelProperty = new Property<CurLevelContext>();
        private readonly Property<CurPartContext> curPartProperty = new Property<CurPartContext>();

        /// <summary>
        /// Registers itself on ContextMgr and selects the saved level.
        /// </summary>
        public SelectLevelUIContext()
        {
            // Must come before UpdateLevelList, because SetCurLevel writes through ContextMgr's
            // SelectLevel and would otherwise fill an earlier instance or null.
            MonoSingletonBase<ContextMgr>.Instance.SelectLevel = this;
            Singleton<SelectLevelModel>.Instance.UpdateLevelList(SelectLevelModel.MidificationType.ComeFromNormal);
        }

        public CurLevelContext CurLevel
        {
            get { return curLevelProperty.Value; }
            set { curLevelProperty.Value = value; }
        }

        public CurPartContext CurPart
        {
            get { return curPartProperty.Value; }
            set { curPartProperty.Value = value; }
        }

        /// <summary>
        /// 开始当前关卡：扣体力（不足时打开体力商城），处理开局，经加载界面进入跑酷场景，返回时回到选关界面
        /// </summary>
        public void ToGo()
        {
            UIContext ui = MonoSingletonBase<ContextMgr>.Instance.UI;
            // With Power 4 and cost 5 the shop opens and nothing is spent; Power equal to the cost
            // is enough.
            if (ui.Power < powerCost)
            {
                ui.ShowPowerShop();
                return;
            }
            // The negative amount spends the power before any of the scene steps run.
            ItemUtil.Add(PropType.Power, -powerCost);
            IntoGameUtil.DealWithIntoGame();
            // Set before LoadScene, which is the last step, together with the screen to return to.
            GlobalVarMgr.loadingSceneType = LoadingType.type_runScene;
            MonoSingletonBase<SceneInMgr>.Instance.SetBackUI("SelectLevelUI");
            SceneManager.LoadScene("Loading");
        }
    }
}
