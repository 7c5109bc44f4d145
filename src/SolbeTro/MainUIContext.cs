/*
 * Data-bound model of the main menu. The constructor registers it as ContextMgr.Main and sets the
 * gift-button flags, and UpdateRole fills the name, skill, gift and price fields from a RoleInfo.
 * The price fields drive purchasing: PayType 1 pays gold, 2 pays gems and 3 opens a gift pack.
 * Both BuyBtn and isHaveRole follow that scheme, and isHaveRole gates the three mode entries on
 * the current role being owned. The left and right buttons cycle CurRoleId through 1 to 5 and
 * reload the role info.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Data;
using System;
using SolbeTro;
using CustomET;

namespace SolbeTro
{
public class MainUIContext : Context
{
    
    /// <summary>
    /// Scratch copy of the current role id, used only by the arrow buttons.
    /// </summary>
    int RoleId;


    readonly Property<bool> isOpenWujinProperty = new Property<bool>();

    public bool IsOpenWujin
    {
        get { return isOpenWujinProperty.Value; }
        set { isOpenWujinProperty.Value = value; }
    }

    readonly Property<bool> isOpenFindGemProperty = new Property<bool>();

    public bool IsOpenFindGem
    {
        get { return isOpenFindGemProperty.Value; }
        set { isOpenFindGemProperty.Value = value; }
    }

    /// <summary>
    /// Backing field for Gift1, although it is declared above Gift3's property; each GiftN property
    /// reads and writes the field with its own number.
    /// </summary>
    readonly Property<bool> Gift1Property = new Property<bool>();

    public bool Gift3
    {
        get { return Gift3Property.Value; }
        set { Gift3Property.Value = value; }
    }

    readonly Property<bool> Gift2Property = new Property<bool>();

    public bool Gift2
    {
        get { return Gift2Property.Value; }
        set { Gift2Property.Value = value; }
    }

    readonly Property<bool> Gift3Property = new Property<bool>();

    public bool Gift1
    {
        get { return Gift1Property.Value; }
        set { Gift1Property.Value = value; }
    }

    readonly Property<bool> ShowTelProperty = new Property<bool>();

    public bool ShowTel
    {
        get { return ShowTelProperty.Value; }
        set { ShowTelProperty.Value = value; }
    }

    readonly Property<int> payProperty = new Property<int>();

    public int Pay
    {
        get { return payProperty.Value; }
        set
        {
            payProperty.Value = value;
        }
    }

    readonly Property<int> payTypeProperty = new Property<int>();

    public int PayType
    {
        get { return payTypeProperty.Value; }
        set { payTypeProperty.Value = value; }
    }

    readonly Property<bool> isOnProperty = new Property<bool>();

    public bool IsOn
    {
        get { return isOnProperty.Value; }
        set { isOnProperty.Value = value; }
    }

    readonly Property<string> payDecProperty = new Property<string>();

    public string PayDec
    {
        get { return payDecProperty.Value; }
        set { payDecProperty.Value = value; }
    }

    readonly Property<bool> isBuyProperty = new Property<bool>();

    public bool IsBuy
    {
        get { return isBuyProperty.Value; }
        set { isBuyProperty.Value = value; }
    }

    readonly Property<string> NameProperty = new Property<string>();

    public string Name
    {
        get { return NameProperty.Value; }
        set { NameProperty.Value = value; }
    }

    readonly Property<bool> BuyWinProperty = new Property<bool>();

    public bool BuyWin
    {
        get { return BuyWinProperty.Value; }
        set { BuyWinProperty.Value = value; }
    }

    readonly Property<string> SkillDecProperty = new Property<string>();

    public string SkillDec
    {
        get { return SkillDecProperty.Value; }
        set { SkillDecProperty.Value = value; }
    }

    /// <summary>
    /// Backing field for Gift1Dec; as with the gift flags, each GiftNDec property uses the field
    /// with its own number.
    /// </summary>
    readonly Property<string> Gift1DecProperty = new Property<string>();

    public string Gift2Dec
    {
        get { return Gift2DecProperty.Value; }
        set { Gift2DecProperty.Value = value; }
    }

    readonly Property<string> Gift2DecProperty = new Property<string>();

    public string Gift1Dec
    {
        get { return Gift1DecProperty.Value; }
        set { Gift1DecProperty.Value = value; }
    }

    // Use this for initialization
    public MainUIContext()
    {
        // Registering in the constructor makes this context reachable through ContextMgr before
        // OnShow first runs.
        MonoSingletonBase<ContextMgr>.Instance.Main = this;

        UpdateGiftBtn();
    }

    public override void OnShow()
    {
        // The role model is set only when UI.LastPage is non-empty.
        if (MonoSingletonBase<ContextMgr>.Instance.UI.LastPage != string.Empty)
            MonoSingletonBase<To2DManager>.Instance.SetRoleModel(Singleton<RoleModel>.Instance.CurRoleId);
        // This early return skips the gift pack, the egg check, base.OnShow and the IsOn reset.
        if (Singleton<PayControl>.Instance.IsDirectIntoRunScene()) return;
        Singleton<PayControl>.Instance.ShowGiftPack_Type1();
        ActivityEggMono.CheckShow();
        base.OnShow();
        IsOn = false;
	}

	public override void OnHide () {
		base.OnHide ();
		To2DManager.PlayRoleSound (string.Empty);
    }

    
    public void UpdateRole(RoleInfo info)
    {
        // IsBuy is true when the role's Level is 0, meaning the role is not yet owned; isHaveRole
        // returns its negation.
        IsBuy = info.Level == 0;
        // Below the role's BuyLevel the price is ZhaohuanCost, otherwise GoldCost. For example,
        // with UI.Level 3 and BuyLevel 5, Pay is ZhaohuanCost.
        Pay = MonoSingletonBase<ContextMgr>.Instance.UI.Level < info.BuyLevel ? info.ZhaohuanCost : info.GoldCost;
        // Traced cases: ZhaohuanCostType 2 below BuyLevel gives 2 (gems, matching Pay =
        // ZhaohuanCost); type 2 at or above BuyLevel gives 1 (gold, matching Pay = GoldCost); any
        // other type gives 3 (gift pack).
        PayType = info.ZhaohuanCostType == 2 ? MonoSingletonBase<ContextMgr>.Instance.UI.Level < info.BuyLevel ? 2 : 1 : 3;
        PayDec = string.Format(info.BuyDec, info.BuyLevel);
        Name = info.Name;
        // Only the text before the first newline is shown.
        SkillDec = info.SkillDec.Split('\n')[0];
        // PropConfig supplies a format string for the gift id, and the gift count fills its
        // placeholder.
        Gift1Dec = string.Format(Singleton<ConfigData>.Instance.PropConfig[info.Gift1], info.Gift1Count);
        Gift2Dec = string.Format(Singleton<ConfigData>.Instance.PropConfig[info.Gift2], info.Gift2Count);

        // Each mode unlocks once its level (7 or 10) has been passed.
        IsOpenWujin = Singleton<SelectLevelModel>.Instance.IsPassLevel(7);
        IsOpenFindGem = Singleton<SelectLevelModel>.Instance.IsPassLevel(10);
    }

    public void UpdateGiftBtn()
    {
        // Gifts are identified by the shop ids "1", "2" and "3". Gifts 2 and 3 also need
        // GetChargingShow to be true.
        Gift1 = !ShopModel.IsBought("1");
        Gift2 = !ShopModel.IsBought("2") && Singleton<PayControlJsonData>.Instance.GetChargingShow(); //礼包二
        Gift3 = !ShopModel.IsBought("3") && Singleton<PayControlJsonData>.Instance.GetChargingShow(); //新礼包
        ShowTel = Singleton<PayControlJsonData>.Instance.GetGiftsType() != 0;
    }

    public void BuyBtn()
    {
        RoleInfo info = Singleton<RoleModel>.Instance.GetCurRoleInfo();
        // A role that is already owned can't be bought again.
        if (info.Level > 0) return;
        CloseBuyWin();
        if (PayType == 1)
        {
            // When gold is short, the resource pack is opened with BuyBtn as its callback, so the
            // purchase is tried again afterwards.
            if (info.GoldCost <= MonoSingletonBase<ContextMgr>.Instance.UI.Gold)
            {
                // A negative amount deducts gold.
                ItemUtil.Add(PropType.Gold, -info.GoldCost);
                Singleton<RoleModel>.Instance.SaveRoleBuy(info);
                Singleton<EventDispatcher>.Instance.Dispatch("ShowEffect", 2);
            }
            else
            {
                Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(1, BuyBtn);
            }
        }
        else if (PayType == 2)
        {
            if (info.ZhaohuanCost <= MonoSingletonBase<ContextMgr>.Instance.UI.Gem)
            {
                ItemUtil.Add(PropType.Gem, -info.ZhaohuanCost);
                Singleton<RoleModel>.Instance.SaveRoleBuy(info);
                Singleton<EventDispatcher>.Instance.Dispatch("ShowEffect", 2);
            }
            else Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(2, BuyBtn);
        }
        else if (PayType == 3)
        {
            // PayType 3 spends nothing here; it opens the gift pack keyed by the cost as a string.
            MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack(info.ZhaohuanCost.ToString());
        }
    }

    public void CloseBuyWin()
    {
        BuyWin = false;
    }
    public void TelCompany()
    {
        Application.OpenURL("tel:4000000000");
    }

    public void liftBtn()
    {
        RoleId = Singleton<RoleModel>.Instance.CurRoleId;
        // Steps left through ids 1 to 5 and wraps around. For example, 3 gives 2 and 1 gives 0,
        // which becomes 5. This relies on CurRoleId being in 1 to 5.
        RoleId = (RoleId - 1) % 5 == 0 ? 5 : (RoleId - 1) % 5;
        Singleton<RoleModel>.Instance.CurRoleId = RoleId;
        Singleton<RoleModel>.Instance.InitRoleInfo(RoleId);
        Singleton<EventDispatcher>.Instance.Dispatch("ShowTalkPanel", true);
    }
    public void rightBtn()
    {
        RoleId = Singleton<RoleModel>.Instance.CurRoleId;
        // Steps right with wrap-around: 4 gives 5 (5 % 5 is 0, which becomes 5) and 5 gives 1.
        RoleId = (RoleId + 1) % 5 == 0 ? 5 : (RoleId + 1) % 5;

        Singleton<RoleModel>.Instance.CurRoleId = RoleId;
        Singleton<RoleModel>.Instance.InitRoleInfo(RoleId);
        Singleton<EventDispatcher>.Instance.Dispatch("ShowTalkPanel", true);
    }

    bool isHaveRole()
    {
        RoleInfo info = Singleton<RoleModel>.Instance.GetCurRoleInfo();
        // An unowned role opens the buy window for gold or gem prices, or the gift pack directly
        // for PayType 3; the caller then receives false.
        if (IsBuy)
        {
            if (PayType == 1)
            {
                BuyWin = true;
            }
            else if (PayType == 2)
            {
                BuyWin = true;
            }
            else if (PayType == 3)
            {
                MonoSingletonBase<ContextMgr>.Instance.UI.ShowGiftPack(info.ZhaohuanCost.ToString());
            }
        }
        return !IsBuy;
    }


    public void IntoFindGem()
    {
        if (!isHaveRole()) return;
        // The fight type is set before the page switch so that the next page sees it.
        GlobalVarMgr.CurFightType = FightType.findGem;
        MonoSingletonBase<UIManager>.Instance.SetPage("FindGemUI");
    }

    public void IntoWujin()
    {
        if (!isHaveRole()) return;
        GlobalVarMgr.CurFightType = FightType.overLess;
        MonoSingletonBase<UIManager>.Instance.SetPage("GloryShopUI");
    }
    public void IntoGame()
    {
        if (!isHaveRole()) return;
        GlobalVarMgr.CurFightType = FightType.common;
        MonoSingletonBase<UIManager>.Instance.SetPage("SelectLevelUI");
    }
}
}
