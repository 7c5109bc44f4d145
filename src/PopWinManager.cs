/*
 * Opens and closes pop-up windows: a window is shown and then given a data-binding Context through
 * its ContextHolder component. Gift packs come from a 1-based list or from GiftPackModel, and
 * ClosePopup hides every gift pack plus an active activity egg panel.
 */
using Devdog.InventorySystem.UI;
using SolbeTro;
using Slash.Unity.DataBind.Core.Data;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹窗的管理类
/// </summary>
public class PopWinManager : MonoSingletonBase<PopWinManager>
{
    [Header("每日首充")]
    //每日首充
    public UIWindow AccountLevelUpGoldenAward;
    public UIWindow AccountLevelUpPowerAward;

    [Header("礼包")]
    public UIWindow AccountLevelUpItemAward;
    public List<UIWindow> GiftPacks;

    public override void Init()
    {

    }

    /// <summary>
    /// Shows the window first and only then binds the context, so the window needs a ContextHolder
    /// component.
    /// </summary>
    public void Show(UIWindow window, Context context)
    {
        window.Show();
        Debug.LogWarning(window);
        window.GetComponent<Slash.Unity.DataBind.Core.Presentation.ContextHolder>().Context = context;
    }

    public void ShowGiftPack(int id, Context context)
    {
        // Ids are 1-based: id 1 opens GiftPacks[0].
        Show(GiftPacks[id - 1], context);
    }

    public GiftPackContext ShowGiftPack(int id)
    {
        var context = Singleton<GiftPackModel>.Instance.GetContext(id);
        Instance.Show(context.window, context);
        return context;
    }

    public void ClosePopup()
    {
        //关闭礼包
        if (GiftPacks != null)
        {
            foreach (var item in GiftPacks)
            {
                item.Hide();
            }
        }
        //关闭彩蛋礼包
        if (UIControllerMono.Instance.ActivityEggMono != null && UIControllerMono.Instance.ActivityEggMono.gameObject.activeInHierarchy)
        {
            UIControllerMono.Instance.ActivityEggMono.gameObject.SetActive(false);
        }
    }
}
