/*
 * Data-bound model of one partner card. The plain fields Index, Id, PieceId and Trait identify it,
 * and bindable properties carry its name, sprites, level, piece counts, gold cost and three gift
 * descriptions. Setting Level above zero sets IsOpen, and IsOpen sets the button label.
 * UpdateLevel reads the cost row for the current level from PartnerModel. UpLevel checks gold and
 * then pieces; when pieces are short it offers to make them up from the shared partner-piece pool
 * through a confirm window. SaveUp saves the level, refreshes the costs and selects the partner
 * when it has just reached level 1.
 */
using UnityEngine;
using Slash.Unity.DataBind.Core.Data;
using System.Collections.Generic;
using SolbeTro;
using CustomET;

namespace SolbeTro
{
public class PartnerItemContext : Context
{
    public int Index;
    public int Id;
    public int PieceId;
    public int Trait;

    readonly Property<string> nameProperty = new Property<string>();

    public string Name
    {
        get { return nameProperty.Value; }
        set
        {
            nameProperty.Value = value;
        }
    }

    readonly Property<string> modelProperty = new Property<string>();

    public string Model
    {
        get { return modelProperty.Value; }
        set { modelProperty.Value = value; }
    }

    readonly Property<int> levelProperty = new Property<int>();

    public int Level
    {
        get { return levelProperty.Value; }
        set { levelProperty.Value = value;
            // Only opens the card; setting Level back to 0 leaves IsOpen as it was.
            if (value > 0) IsOpen = true;
        }
    }

    readonly Property<Sprite> iconImgProperty = new Property<Sprite>();

    public Sprite IconImg
    {
        get { return iconImgProperty.Value; }
        set { iconImgProperty.Value = value; }
    }

    readonly Property<Sprite> bgImgProperty = new Property<Sprite>();

    public Sprite BgImg
    {
        get { return bgImgProperty.Value; }
        set { bgImgProperty.Value = value; }
    }

    readonly Property<Sprite> pieceImgProperty = new Property<Sprite>();

    public Sprite PieceImg
    {
        get { return pieceImgProperty.Value; }
        set { pieceImgProperty.Value = value; }
    }

    readonly Property<bool> isOpenProperty = new Property<bool>();
    public bool IsOpen
    {
        get { return isOpenProperty.Value; }
        set
        {
            // The label is chosen by the new value, so IsOpen and BtnText always change together.
            BtnText = value ? "升级" : "解锁";
            isOpenProperty.Value = value;
        }
    }

    readonly Property<bool> isCheckProperty = new Property<bool>();
    readonly Property<string> btnTextProperty = new Property<string>();
    public string BtnText
    {
        get { return btnTextProperty.Value; }
        set { btnTextProperty.Value = value; }
    }


    /// <summary>
    /// Compared with PieceCount in UpLevel: when PieceTotal is below PieceCount there aren't enough
    /// partner pieces.
    /// </summary>
    readonly Property<int> pieceTotalProperty = new Property<int>();
    public int PieceTotal
    {
        get { return pieceTotalProperty.Value; }
        set
        {
            pieceTotalProperty.Value = value;
        }
    }

    readonly Property<int> pieceCountProperty = new Property<int>();
    public int PieceCount
    {
        get { return pieceCountProperty.Value; }
        set
        {
            pieceCountProperty.Value = value;
        }
    }

    readonly Property<int> goldCountProperty = new Property<int>();
    public int GoldCount
    {
        get { return goldCountProperty.Value; }
        set { goldCountProperty.Value = value; }
    }

    readonly Property<string> gift1Property = new Property<string>();
    readonly Property<string> gift2Property = new Property<string>();
    readonly Property<string> gift3Property = new Property<string>();

    public string Gift1
    {
        get { return gift1Property.Value; }
        set { gift1Property.Value = value; }
    }

    public string Gift2
    {
        get { return gift2Property.Value; }
        set { gift2Property.Value = value; }
    }

    public string Gift3
    {
        get { return gift3Property.Value; }
        set { gift3Property.Value = value; }
    }

    public PartnerItemContext()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    public void UpdateLevel()
    {
        // Rows are keyed by Index*100+Level, so Index 2 at Level 3 reads row 203. Keys stay
        // distinct only while Level is below 100.
        Dictionary<string, string> dic = Singleton<PartnerModel>.Instance.PartnerLevelData[Index * 100 + Level];
        PieceCount = dic["PieceCount"].ToInt();
        GoldCount = dic["GoldCount"].ToInt();
        Gift1 = Singleton<PartnerModel>.Instance.GetGiftDec(1, dic);
        Gift2 = Singleton<PartnerModel>.Instance.GetGiftDec(2, dic);
        Gift3 = Singleton<PartnerModel>.Instance.GetGiftDec(3, dic);
    }

    public void SelectPartner()
    {
        // Assigns only when a different partner is chosen, so the same id is not written again.
        if (MonoSingletonBase<ContextMgr>.Instance.UI.Partner != Id) MonoSingletonBase<ContextMgr>.Instance.UI.Partner = Id;
    }

    public void UpLevel()
    {
        // Gold is checked first. When gold is short, the resource pack is offered with UpLevel as
        // its callback, which retries the whole check afterwards.
        if (MonoSingletonBase<ContextMgr>.Instance.UI.Gold < GoldCount)
        {
            Singleton<PayControl>.Instance.ShowGiftPackResource_Type4(1, UpLevel);
        }
        else if (PieceTotal < PieceCount)
        {
            // The shortfall is converted by Trait into generic pieces. For example, needing 10
            // while holding 7 asks NeedXPiece about 3.
            int needXPiece = Singleton<DressModel>.Instance.NeedXPiece(Trait, PieceCount - PieceTotal);
            if (needXPiece <= MonoSingletonBase<ContextMgr>.Instance.UI.PartnerPieceCount)
            {
                // Opens a confirm window showing the id and amount, and PayXPieceUp runs only if
                // the player confirms.
                MonoSingletonBase<WinManager>.Instance.OpenWin(WinManager.WindowType.Type3, new List<int>() { 120000, needXPiece }, PayXPieceUp);
            }
            else
            {
                UIManager.Tip("碎片不足！");
            }
        }
        else
        {
            // With enough gold and pieces, the required count goes to SaveUp.
            SaveUp(PieceCount);
        }
    }

    public void PayXPieceUp()
    {
        // The cost is recomputed from the current counts when the player confirms, not taken from
        // the value shown in the window.
        MonoSingletonBase<ContextMgr>.Instance.UI.PartnerPieceCount -= Singleton<DressModel>.Instance.NeedXPiece(Trait, PieceCount - PieceTotal);
        // Passes the held count, PieceTotal, whereas the direct path in UpLevel passes PieceCount.
        SaveUp(PieceTotal);
    }
    public void SaveUp(int piece)
    {
        Singleton<PartnerModel>.Instance.SavePartnerLevel(this, piece);
        // Runs after the save, so the costs come from the row for whatever Level the save leaves.
        UpdateLevel();
        Singleton<EventDispatcher>.Instance.Dispatch("ShowPartnerEffect", Id);
        // Reaching level 1 means the partner was just unlocked, so it becomes the selected
        // partner.
        if (Level == 1) MonoSingletonBase<ContextMgr>.Instance.UI.Partner = Id;
    }
}
}
