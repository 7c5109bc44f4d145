/*
 * Builds the shop entries for one tab from the gift pack table. Each pack whose ShopTabIndex text
 * equals the tab string becomes a ShopItemContext, the entries are sorted by display index, and
 * the result is copied into the shared ShopContext. A ShopContext must have been constructed
 * first, since the list is written through ContextMgr.Shop.
 */
using System.Collections.Generic;
using Slash.Unity.DataBind.Core.Data;
using CustomET;
namespace SolbeTro
{
    public class ShopModel : Singleton<ShopModel>
    {
        public ShopModel()
            : base()
        {
        }

        public void Init()
        {
            // Starts on tab "0".
            GetContext("0");
        }
        public void GetContext(string tabIndex)
        {
            List<ShopItemContext> shopItemList = new List<ShopItemContext>();
            foreach (Dictionary<string, string> giftPackInfo in Singleton<GiftPackModel>.Instance.infos.Values)
            {
                // A plain string comparison, so the config value must match the tab's text
                // exactly.
                if (giftPackInfo["ShopTabIndex"] == tabIndex)
                {
                    ShopItemContext shopItemContext = new ShopItemContext();
                    shopItemContext.title = giftPackInfo["Title"];
                    shopItemContext.icon = ImageLoad.Instance.NewSprite(Singleton<ConfigData>.Instance.ItemConfig[giftPackInfo["ShopItemIcon"].ToInt()]["Icon"]);
                    shopItemContext.desc = giftPackInfo["ShopItemDesc"];
                    shopItemContext.isBought = IsBought(giftPackInfo["Id"]);
                    shopItemContext.displayIndex = giftPackInfo["ShopDisplayIndex"].ToInt();
                    shopItemContext.giftPackId = giftPackInfo["Id"].ToInt();
                    shopItemList.Add(shopItemContext);
                }
            }
            // Sorts ascending by displayIndex. List.Sort is not stable, so packs with equal
            // indices may come out in any order.
            shopItemList.Sort((o1, o2) =>
                {
                    if (o1.displayIndex < o2.displayIndex) return -1;
                    else if (o1.displayIndex > o2.displayIndex) return 1;
                    else return 0;
                });
            // Clearing and then adding one by one replaces the bound collection's contents in
            // sorted order.
            MonoSingletonBase<ContextMgr>.Instance.Shop.shopItems.Clear();
            foreach (ShopItemContext shopItemContext in shopItemList)
            {
                MonoSingletonBase<ContextMgr>.Instance.Shop.shopItems.Add(shopItemContext);
            }
        }
        public static bool IsBought(string id)//购买
        {
            // Ids are 1-based, so id "3" reads GiftBuyTimes entry 2. Only buy type 0 with at least
            // one purchase counts as bought, and any other buy type always returns false.
            int boughtTimes = Singleton<DBMgr>.Instance.GetPublicInfo("GiftBuyTimes")[id.ToInt() - 1].ToInt();
            int buyType = Singleton<DBMgr>.Instance.GetConfigDic("GiftPack")[id.ToInt()]["ShopBuyType"].ToInt();
            if (buyType == 0 && boughtTimes >= 1)//是否显示buy
            {
                return true;
            }
            return false;
        }
    }
}
