/*
 * Decides when gift-pack popups appear and carries out purchases. Pay hands the pack id to
 * PayBuildPayManage, and only a "Success" result leads to GiveGiftPack. That grants the items,
 * raises the saved buy count and refreshes the main screen's gift button and the shop tab. Popup
 * paths go through PopWinManager, while the mall path pays directly. The only state is a
 * per-session flag that limits the starter pack popup to one showing.
 */
using System;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 礼包入口与支付：打开礼包弹窗，经 PayBuildPayManage 支付，成功后发放礼包物品
    /// </summary>
    public class PayControl : Singleton<PayControl>
    {
        /// <summary>
        /// 主界面自动弹出的礼包（新手礼包）
        /// </summary>
        public int type1PackId = 1;

        /// <summary>
        /// 三元礼包
        /// </summary>
        public int threeYuanPackId = 3;

        /// <summary>
        /// 金币不足、宝石不足时弹出的资源礼包
        /// </summary>
        public int goldPackId = 4;
        public int gemPackId = 5;

        /// <summary>
        /// Held in memory only, so it resets every time the game starts; whether the pack was
        /// bought comes from ShopModel.
        /// </summary>
        private bool isType1Shown;

        /// <summary>
        /// 首次游戏时界面直接进入跑酷场景，不弹礼包
        /// </summary>
        public bool IsDirectIntoRunScene()
        {
            return Singleton<DBMgr>.Instance.GetGameInfo("IsFirstPlay").ToBool();
        }

        /// <summary>
        /// 每次启动游戏第一次显示主界面时，未购买的新手礼包弹出一次
        /// </summary>
        public void ShowGiftPack_Type1()
        {
            if (isType1Shown || ShopModel.IsBought(type1PackId.ToString()))
            {
                return;
            }
            // Set before showing, so a second call in the same session returns early even if the
            // popup was closed without buying.
            isType1Shown = true;
            MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(type1PackId);
        }

        /// <summary>
        /// 商城购买：直接支付
        /// </summary>
        public void ShowGiftPackMall(int giftPackId)
        {
            // Passes no onPaid callback, so a successful mall purchase only grants the items and
            // refreshes.
            Pay(giftPackId, null);
        }

        public void ShowGiftPackThreeYuan()
        {
            MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(threeYuanPackId);
        }

        /// <summary>
        /// 资源不足：type 1 金币、2 宝石，弹出对应的资源礼包，购买成功后执行 callBack
        /// </summary>
        public void ShowGiftPackResource_Type4(int type, Action callBack)
        {
            // Any type other than 2 selects the gold pack. The callback is stored on the returned
            // popup context rather than passed to Pay.
            GiftPackContext context = MonoSingletonBase<PopWinManager>.Instance.ShowGiftPack(type == 2 ? gemPackId : goldPackId);
            context.paidCallBack = callBack;
        }

        public void Tip(string text)
        {
            UIManager.Tip(text);
        }

        /// <summary>
        /// 支付礼包；成功后发放物品、记一次购买、刷新礼包按钮和商城，再执行 onPaid
        /// </summary>
        public void Pay(int giftPackId, Action onPaid)
        {
            PayBuildPayManage.Instance.Pay(giftPackId, result =>
            {
                // Any result other than the exact string "Success" counts as failure: a tip is
                // shown and nothing is granted.
                if (result != "Success")
                {
                    Tip("支付失败");
                    return;
                }
                // Items are granted before onPaid runs, so the callback sees the updated
                // resources.
                GiveGiftPack(giftPackId);
                if (onPaid != null)
                {
                    onPaid();
                }
            });
        }

        /// <summary>
        /// GiftPack 表的 Items 列："物品Id|数量;物品Id|数量"
        /// </summary>
        private void GiveGiftPack(int giftPackId)
        {
            foreach (string item in Singleton<GiftPackModel>.Instance.infos[giftPackId]["Items"].Split(';'))
            {
                // Each entry splits on '|' into id and count; for example "7|100;8|2" adds 100 of
                // item 7, then 2 of item 8.
                int[] pair = item.ToArray<int>('|');
                ItemUtil.Add(pair[0], pair[1]);
            }
            // The pack must already have a GiftBuyTimes entry; each successful purchase raises the
            // stored count by one.
            int buyTimes = Singleton<DBMgr>.Instance.GetPublicInfoDict("GiftBuyTimes")[giftPackId].ToInt();
            Singleton<DBMgr>.Instance.SavePublicInfo("GiftBuyTimes", giftPackId, (buyTimes + 1).ToString());
            ContextMgr contextMgr = MonoSingletonBase<ContextMgr>.Instance;
            if (contextMgr.Main != null)
            {
                contextMgr.Main.UpdateGiftBtn();
            }
            // Requests the shop context again for the currently selected tab.
            Singleton<ShopModel>.Instance.GetContext(contextMgr.Shop.tabIndex.ToString());
        }
    }
}
