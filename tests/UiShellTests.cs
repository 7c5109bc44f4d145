/*
 * Tests for the UI shell that drive page contexts and view components directly and check the
 * outcome through the DBMgr store, window visibility and the calls recorded by AndroidDevice. Each
 * test loads the UI scene with UiScene first, then builds only the objects its feature needs:
 * gift-pack and message windows, the awards panel, the level-select view, the main menu's role
 * pool, or the partner page. Builders that attach contexts run before the context is created, so
 * the context sees the windows and pool it uses. Timed sequences are advanced with
 * EngineHost.Frame or RunSeconds before their effects are asserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devdog.InventorySystem.UI;
using PathologicalGames;
using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;
using SolbeTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The UI shell: pages, level select, main menu, shop, partners (this file); time-limited tasks,
/// pop-ups, the guide and settings (UiShellTests.TasksPopUpsGuideSettings.cs).
/// </summary>
public partial class UiShellTests : GameTest
{
    /// <summary>
    /// Shortcut to the shared DBMgr, which every assertion reads saved values from as strings.
    /// </summary>
    private static DBMgr Db
    {
        get { return Singleton<DBMgr>.Instance; }
    }

    /// <summary>The UI scene as the loading screen leaves it (UIManager started, page set).</summary>
    private static UIContext UiScene()
    {
        // The loading scene is registered before the load so the UI scene starts the way the
        // loading screen leaves it.
        LoadingScene.Register();
        SceneManager.LoadScene("UI");
        // Unity applies LoadScene on the next frame, so one frame runs before the UIManager's
        // context is read.
        EngineHost.Frame();
        return MonoSingletonBase<ContextMgr>.Instance.UI;
    }

    /// <summary>The gift pack manager with five hidden windows, and the UI scene's window manager.</summary>
    private static void BuildWindows(out PopWinManager pop, out WinManager win)
    {
        // GiftPack1 to GiftPack5 land at GiftPacks indexes 0 to 4, so GiftPacks[4] in a test is
        // GiftPack5.
        GameObject root = new GameObject("Windows");
        pop = root.AddComponent<PopWinManager>();
        pop.GiftPacks = new List<UIWindow>();
        for (int i = 1; i <= 5; i++)
        {
            GameObject w = Child(root, "GiftPack" + i);
            w.AddComponent<ContextHolder>();
            pop.GiftPacks.Add(w.AddComponent<UIWindow>());
            // The windows start inactive, so a test's isVisible check turns true only when the
            // code under test opens one.
            w.SetActive(false);
        }
        // The message windows are not built here; they come from the WinManager the UI scene
        // already holds.
        win = MonoSingletonBase<WinManager>.Instance;
    }

    private static WinContext Message(WinManager win, int page)
    {
        // The page is an index into Winss, and the cast throws if that window's context is not a
        // WinContext.
        return (WinContext)win.Winss[page].GetComponent<ContextHolder>().Context;
    }

    /// <summary>The panel holder with the awards panel (a hidden item template with Icon and Desc).</summary>
    private static UIControllerMono BuildController()
    {
        GameObject root = new GameObject("UIController");
        UIControllerMono controller = root.AddComponent<UIControllerMono>();
        // Both the panel and its item template end inactive, so a later activeSelf check on
        // AwardsMono shows whether the awards panel was opened.
        GameObject panel = Child(root, "Awards");
        AwardsMono awards = panel.AddComponent<AwardsMono>();
        awards.awardItem = Child(panel, "List/Item");
        Child(awards.awardItem, "Icon").AddComponent<Image>();
        Child(awards.awardItem, "Desc").AddComponent<Text>();
        awards.awardItem.SetActive(false);
        panel.SetActive(false);
        controller.AwardsMono = awards;
        return controller;
    }

    private static RectTransform Rect(GameObject parent, string path)
    {
        // Creates the child at the path and gives it a RectTransform, so layout positions can be
        // set on it.
        return Child(parent, path).AddComponent<RectTransform>();
    }

    /// <summary>The level select page: 20 level items 200 apart in a 4000 wide list seen through an 800 wide view.</summary>
    private static SelectLevelUIMono BuildSelectLevel()
    {
        GameObject root = new GameObject("SelectLevelUI");
        // The root is inactive while fields are assigned; Unity defers Awake and OnEnable on
        // inactive objects, so the view starts with every reference set once Show activates it.
        root.SetActive(false);
        SelectLevelUIMono view = root.AddComponent<SelectLevelUIMono>();
        view.PartTargets = Rect(root, "PartTargets");
        view.AccountSkill = Rect(root, "AccountSkill");
        view.AccountSkillDirection = Child(root, "AccountSkill/Arrow").transform;
        view.contextHolder = root.AddComponent<ContextHolder>();
        view.contextHolder.Context = new SelectLevelUIContext();
        view.viewPort = Rect(root, "Scroll/Viewport");
        view.viewPort.sizeDelta = new Vector2(800, 200);
        view.LevelItemsContent = Rect(root, "Scroll/Viewport/Content");
        view.LevelItemsContent.sizeDelta = new Vector2(4000, 200);
        view.scrollRect = Child(root, "Scroll").AddComponent<ScrollRect>();
        view.scrollRect.content = view.LevelItemsContent;
        view.scrollRect.viewport = view.viewPort;
        view.LevelItems = new List<RectTransform>();
        // Item i is centred at 200*i + 100, so Level1 sits at 100 and Level20 at 3900, filling the
        // 4000-wide content with no gaps.
        for (int i = 0; i < 20; i++)
        {
            RectTransform item = Rect(view.LevelItemsContent.gameObject, "Level" + (i + 1));
            item.anchoredPosition = new Vector2(200 * i + 100, 0);
            item.gameObject.AddComponent<LevelItemMono>().typeRect = Rect(item.gameObject, "Type");
            // Each item's Type child sits 50 above the item; the crown animation is checked
            // against this rect's world position.
            item.gameObject.GetComponent<LevelItemMono>().typeRect.anchoredPosition = new Vector2(0, 50);
            view.LevelItems.Add(item);
        }
        view.iType = Child(root, "Crown").AddComponent<Image>();
        view.iExp = Child(root, "Exp").AddComponent<Text>();
        view.AccountLevelTmp = Child(root, "AccountLevel").AddComponent<AccountLevelTmp>();
        view.ExpTargetMoveTo = Child(root, "AccountLevel/Bar").transform;
        // This local position is the target the experience animation uses.
        view.ExpTargetMoveTo.localPosition = new Vector3(-500, 300, 0);
        view.mask = Child(root, "Mask");
        view.HuangGuanParticle = Child(root, "CrownEffect").AddComponent<ParticleSystem>();
        GameObject particles = Child(root, "CrownEffect/Particle System");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<Renderer>();
        view.material1 = Resources.Load<Material>("Material/crown3");
        view.material2 = Resources.Load<Material>("Material/crown2");
        view.material3 = Resources.Load<Material>("Material/crown1");
        view.LevelUpParticle = Child(root, "LevelUp");
        view.LevelUpParticle.SetActive(false);
        view.BG = Child(root, "BG").AddComponent<RawImage>();
        view.ToGoBtn = Rect(root, "ToGo");
        view.Suggest = Child(root, "Suggest");
        view.isDisplayBuyCount = Child(root, "Suggest/Cost");
        view.TimeLimitsBtn = Child(root, "TimeLimits");
        // These child names must match the Find paths the tests read: Slider/Text, Day and Time.
        Child(view.TimeLimitsBtn, "Slider").AddComponent<Slider>();
        Child(view.TimeLimitsBtn, "Slider/Text").AddComponent<Text>();
        Child(view.TimeLimitsBtn, "Day").AddComponent<Text>();
        Child(view.TimeLimitsBtn, "Time").AddComponent<Text>();
        view.TimeLimitsBtn.SetActive(false);
        view.TimeLimitsAward = Child(root, "TaskAward").transform;
        view.TimeLimitsAward.gameObject.SetActive(false);
        return view;
    }

    /// <summary>The partner page shown, its view holding a new partner context as the scene makes it.</summary>
    private static PartnerContext PartnerPage(UIContext ui)
    {
        // The page is set before the context is created, and each call makes a fresh
        // PartnerContext whose item list is built from the values stored at that moment.
        ui.SetPage("PartnerUI");
        ContextHolder holder = new GameObject("PartnerUI").AddComponent<ContextHolder>();
        holder.Context = new PartnerContext();
        return (PartnerContext)holder.Context;
    }

    [Fact]
    public void PagesKeepHistoryWalkBackSaveBoundValuesAndEscapeExits()
    {
        // The back target is set before the scene loads, so the scene opens on SelectLevelUI
        // instead of the main menu.
        MonoSingletonBase<SceneInMgr>.Instance.SetBackUI("SelectLevelUI");
        UIContext ui = UiScene();
        Assert.Equal("SelectLevelUI", ui.Page);
        Assert.True(MonoSingletonBase<SceneInMgr>.Instance.IsReturnFromSelectLevel);

        ui.SetPage("RoleUI");
        // Setting RoleUI twice leaves a single history entry: walking back from PartnerUI reaches
        // RoleUI once and then goes straight to SelectLevelUI.
        ui.SetPage("RoleUI");
        ui.SetPage("PartnerUI");
        ui.ReturnLastPage();
        Assert.Equal("RoleUI", ui.Page);
        ui.ReturnLastPage();
        Assert.Equal("SelectLevelUI", ui.Page);
        // With the history empty, going back lands on MainUI even though this test never set it.
        ui.ReturnLastPage();
        Assert.Equal("MainUI", ui.Page);

        // Each bound property is saved as a string under its own key; Percent goes to GameExp, not
        // a key of the same name.
        ui.Gold = 250;
        ui.Percent = 0.5f;
        ui.Gameyinyue = 0.25f;
        Assert.Equal("250", Db.GetGameInfo("Gold"));
        Assert.Equal("0.5", Db.GetGameInfo("GameExp"));
        Assert.Equal("0.25", Db.GetGameInfo("Gameyinyue"));

        // The menu shows an unowned role; pausing saves the usable one instead.
        Singleton<RoleModel>.Instance.CurRoleId = 3;
        Assert.Equal("3", Db.GetGameInfo("CurRoleId"));
        // SendMessage calls OnApplicationPause on the UIManager's components as the engine would
        // when the app pauses.
        GameObject.Find("UIManager").SendMessage("OnApplicationPause", true);
        Assert.Equal("1", Db.GetGameInfo("CurRoleId"));

        // Escape on the scene's page asks the device to exit and requests an application quit.
        Input.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal(new[] { "exitGame" }, AndroidDevice.Calls);
        Assert.True(Application.IsQuitRequested);
    }

    [Fact]
    public void LevelSelectShowsCurrentLevelFliesCrownAddsExpAndGrantsPartAwards()
    {
        UIContext ui = UiScene();
        BuildController();
        // Current level 25, with stored level data for level 25 set to "2", is the state the
        // expected crown, experience and part values are based on.
        Db.SaveGameInfo("GameCurSelectLevel", "25");
        Db.SavePublicInfo("AllLevelData", 25, "2");
        SelectLevelUIMono view = BuildSelectLevel();

        view.Show();
        EngineHost.Frame();
        // -500 puts LevelItems[4], centred at 200*4 + 100 = 900, at 400, the middle of the
        // 800-wide viewport.
        Assert.Equal(-500f, view.LevelItemsContent.anchoredPosition.x);
        Assert.Equal("bgmain1", view.BG.texture.name);
        Assert.True(view.Suggest.activeSelf);
        Assert.True(view.isDisplayBuyCount.activeSelf);
        Assert.Equal(new Vector2(-272f, 0), view.ToGoBtn.anchoredPosition);
        Assert.True(view.TimeLimitsBtn.activeSelf);
        Assert.Equal("第1天", view.TimeLimitsBtn.transform.Find("Day").GetComponent<Text>().text);
        // Only the hours and minutes are checked, because the seconds depend on how long the test
        // takes.
        Assert.StartsWith("6天23:59:", view.TimeLimitsBtn.transform.Find("Time").GetComponent<Text>().text);
        Assert.Equal("5/5", view.TimeLimitsBtn.transform.Find("Slider/Text").GetComponent<Text>().text);

        // ShowAwards runs a timed sequence: the crown flies for 1.7 s, the experience text follows
        // 1.2 s later and hides 1 s after that.
        view.ShowAwards();
        Assert.Equal("imgcrown02", view.iType.sprite.name);
        Assert.Same(view.material2, view.HuangGuanParticle.transform.Find("Particle System").GetComponent<Renderer>().material);
        EngineHost.RunSeconds(1.7f);
        Assert.False(view.iType.gameObject.activeSelf);
        // After the flight the crown sits exactly at LevelItems[4]'s Type rect, the item the list
        // scrolled to.
        Assert.Equal(view.LevelItems[4].GetComponent<LevelItemMono>().typeRect.position, view.iType.transform.position);
        Assert.True(view.LevelUpParticle.activeSelf);
        EngineHost.RunSeconds(1.2f);
        Assert.Equal("经验+140", view.iExp.text);
        Assert.True(view.iExp.gameObject.activeSelf);
        EngineHost.RunSeconds(1f);
        Assert.False(view.iExp.gameObject.activeSelf);
        // GameExpTmp holds the added 140 and GameLevel becomes 2, and the bound Percent is
        // expected to be 0.2.
        Assert.Equal("140", Db.GetGameInfo("GameExpTmp"));
        Assert.Equal("2", Db.GetGameInfo("GameLevel"));
        Assert.Equal(0.2f, ui.Percent, 4);

        // 140 more experience stays within level 2: no level-up effect.
        view.LevelUpParticle.SetActive(false);
        // 4 s covers the whole 1.7 + 1.2 + 1 = 3.9 s sequence, so the second award finishes before
        // the checks.
        view.ShowAwards();
        EngineHost.RunSeconds(4f);
        Assert.False(view.LevelUpParticle.activeSelf);
        Assert.Equal("280", Db.GetGameInfo("GameExpTmp"));
        Assert.Equal("2", Db.GetGameInfo("GameLevel"));

        // Claiming the part awards pays 2000 gold and 50 gems, records part 2 as FinishAndGeted
        // both in storage and on the current part, and opens the awards panel built by
        // BuildController.
        view.GetPartAwards();
        Assert.Equal("2000", Db.GetGameInfo("Gold"));
        Assert.Equal("50", Db.GetGameInfo("Gem"));
        Assert.Equal(((int)PartAwardsState.FinishAndGeted).ToString(), Db.GetPublicInfoDict("PartAwardsState")[2]);
        Assert.Equal((int)PartAwardsState.FinishAndGeted, view.context.CurPart.awardsState);
        Assert.True(MonoSingletonBase<UIControllerMono>.Instance.AwardsMono.gameObject.activeSelf);
    }

    [Fact]
    public void LevelSelectSidePanelsToggleAndTaskAwardPanelOpensAndCloses()
    {
        UiScene();
        UIControllerMono controller = BuildController();
        BuildTimeLimits(controller);
        SelectLevelUIMono view = BuildSelectLevel();
        view.Show();
        EngineHost.Frame();

        // The first call to each toggle slides its panel in to x 0 and flips the arrow to -1; the
        // second returns them to -299 and -487 with the arrow back at 1.
        view.SectionOperation();
        view.AccountSkillOperation();
        // Each 1 s run lets the slide finish, so positions are compared to three decimals.
        EngineHost.RunSeconds(1f);
        Assert.Equal(0f, view.PartTargets.localPosition.x, 3);
        Assert.Equal(0f, view.AccountSkill.localPosition.x, 3);
        Assert.Equal(-1f, view.AccountSkillDirection.localScale.x);
        view.SectionOperation();
        view.AccountSkillOperation();
        EngineHost.RunSeconds(1f);
        Assert.Equal(-299f, view.PartTargets.localPosition.x, 3);
        Assert.Equal(-487f, view.AccountSkill.localPosition.x, 3);
        Assert.Equal(1f, view.AccountSkillDirection.localScale.x);

        view.ShowTaskAward();
        // After 0.6 s the task award panel has finished growing to full scale, behind the mask,
        // with the first toggle on.
        EngineHost.RunSeconds(0.6f);
        Assert.True(view.mask.activeSelf);
        Assert.Equal(Vector3.one, view.TimeLimitsAward.localScale);
        Assert.True(MonoSingletonBase<TimeLimitsUIMgr>.Instance.toggle[0].isOn);
        // Hiding takes effect at once, with no time run.
        view.HideTaskAward();
        Assert.False(view.mask.activeSelf);
        Assert.False(view.TimeLimitsAward.gameObject.activeSelf);
    }

    /// <summary>The main menu page: its context held by the page, the role models in their pool (bones, four dress parts).</summary>
    private static MainUIContext BuildMainMenu()
    {
        // The pool must exist before the MainUIContext is made, since the menu spawns role models
        // by each role's PrefabName.
        SpawnPool pool = PoolManager.Pools.Create("CharactersPool");
        GameObject prefabs = new GameObject("RolePrefabs");
        // The prefab parent stays inactive, so the templates' components do not start.
        prefabs.SetActive(false);
        foreach (RoleInfo role in Singleton<RoleModel>.Instance.RoleList)
        {
            GameObject model = Child(prefabs, role.PrefabName);
            foreach (string part in new[] { "Bip001", "dxm_head", "dxm_body", "dxm_hand", "dxm_foot" })
            {
                // Each model gets the Bip001 bone and the four dress parts under dxm_MX.
                Child(model, "dxm_MX/" + part);
            }
            model.AddComponent<RoleDressManager>();
            pool.prefabs[role.PrefabName] = model.transform;
        }
        ContextHolder holder = new GameObject("MainUI").AddComponent<ContextHolder>();
        holder.Context = new MainUIContext();
        return (MainUIContext)holder.Context;
    }

    [Fact]
    public void MainMenuSwitchesRolesBuysWithGemsAndEntersTheLevelOnlyWithAnOwnedRole()
    {
        UIContext ui = UiScene();
        PopWinManager pop;
        WinManager win;
        BuildWindows(out pop, out win);
        MainUIContext main = BuildMainMenu();

        // From role 1, left moves to role 5, and two steps right reach role 2, so the role ids
        // wrap around at the ends.
        main.liftBtn();
        Assert.Equal(5, Singleton<RoleModel>.Instance.CurRoleId);
        main.rightBtn();
        main.rightBtn();
        Assert.Equal("2", Db.GetGameInfo("CurRoleId"));
        Assert.Equal("熊二", main.Name);
        Assert.True(main.IsBuy);
        Assert.Equal(2, main.PayType);
        Assert.Equal(100, main.Pay);
        Assert.Equal("5级可用金币购买", main.PayDec);

        // Entering with an unowned role opens the buy window and leaves the page on MainUI.
        main.IntoGame();
        Assert.True(main.BuyWin);
        Assert.Equal("MainUI", ui.Page);

        // With too few gems the buy window closes and GiftPack5 opens instead, and the role stays
        // unowned with level 0.
        main.BuyBtn();
        Assert.False(main.BuyWin);
        Assert.True(pop.GiftPacks[4].isVisible);
        Assert.Equal("0", Db.GetPublicInfoDict("RoleLevel")[2]);

        ui.Gem = 150;
        // With 150 gems the 100-gem price is taken, leaving 50, and role 2's level becomes 1.
        main.BuyBtn();
        Assert.Equal("50", Db.GetGameInfo("Gem"));
        Assert.Equal("1", Db.GetPublicInfoDict("RoleLevel")[2]);
        Assert.False(main.IsBuy);

        // An owned role enters level select in the common fight mode.
        main.IntoGame();
        Assert.Equal("SelectLevelUI", ui.Page);
        Assert.Equal(FightType.common, GlobalVarMgr.CurFightType);
    }

    // The price rules, the gift-pack role, the other modes and the gift buttons
    [Fact]
    public void MainMenuPricesInGoldFromTheBuyLevelAndOpensGiftPacksForPackRoles()
    {
        UIContext ui = UiScene();
        PopWinManager pop;
        WinManager win;
        BuildWindows(out pop, out win);
        // Account level, gold and current role are set before the menu is built, so the menu opens
        // on role 3 with these values.
        ui.Level = 10;
        ui.Gold = 9999;
        Singleton<RoleModel>.Instance.CurRoleId = 3;
        MainUIContext main = BuildMainMenu();
        Assert.True(main.Gift1);
        Assert.True(main.Gift2);

        // The menu opens on the current role, unowned.
        Assert.True(main.IsBuy);
        Assert.Equal(1, main.PayType);
        Assert.Equal(10000, main.Pay);
        // 9999 gold is one short of the 10000 price, so GiftPacks[3] opens instead of a purchase.
        main.BuyBtn();
        Assert.True(pop.GiftPacks[3].isVisible);
        ui.Gold = 10000;
        // With exactly 10000 the purchase leaves 0 gold and sets role 3's level to 1.
        main.BuyBtn();
        Assert.Equal("0", Db.GetGameInfo("Gold"));
        Assert.Equal("1", Db.GetPublicInfoDict("RoleLevel")[3]);
        main.IntoFindGem();
        Assert.Equal("FindGemUI", ui.Page);
        Assert.Equal(FightType.findGem, GlobalVarMgr.CurFightType);
        main.IntoWujin();
        Assert.Equal("GloryShopUI", ui.Page);
        Assert.Equal(FightType.overLess, GlobalVarMgr.CurFightType);

        main.rightBtn();
        // Role 4 has pay type 3; entering GloryShopUI with it also opens GiftPacks[1] and keeps
        // the buy window closed.
        Assert.Equal(3, main.PayType);
        main.IntoWujin();
        Assert.Equal("GloryShopUI", ui.Page);
        Assert.True(pop.GiftPacks[1].isVisible);
        Assert.False(main.BuyWin);

        // Once gift 1 has been bought, refreshing the buttons hides Gift1 and shows Gift3.
        Db.SavePublicInfo("GiftBuyTimes", 1, "1");
        main.UpdateGiftBtn();
        Assert.False(main.Gift1);
        Assert.True(main.Gift3);
    }

    [Fact]
    public void ShopListsSortedPacksMarksBoughtAndUnpaidBuyingFailsThenSignatureCheckQuits()
    {
        UiScene();
        PopWinManager pop;
        WinManager win;
        BuildWindows(out pop, out win);
        // Gift 2 is already marked as bought once, which shows as isBought on the second listed
        // pack.
        Db.SavePublicInfo("GiftBuyTimes", 2, "1");
        ContextHolder holder = new GameObject("ShopUI").AddComponent<ContextHolder>();
        holder.Context = new ShopContext();
        ShopContext shop = (ShopContext)holder.Context;

        Assert.Equal(new[] { "新手礼包", "超值礼包", "三元礼包" }, shop.shopItems.Select(i => i.title));
        Assert.Equal(new[] { false, true, false }, shop.shopItems.Select(i => i.isBought));
        Assert.Equal("gold", shop.shopItems[0].icon.name);
        shop.ClickTab(1);
        Assert.Equal(new[] { "金币礼包", "宝石礼包" }, shop.shopItems.Select(i => i.title));
        shop.ClickTab(0);

        // Clicking a pack that is already bought makes no device call.
        shop.shopItems[1].ClickBuyBtn();
        Assert.Empty(AndroidDevice.Calls);
        shop.shopItems[0].ClickBuyBtn();
        // A purchase starts the device with init, then pays code 0101; with no paid answer set,
        // the failure message appears and nothing is granted.
        Assert.Equal(new[] { "init", "pay:0101" }, AndroidDevice.Calls);
        Assert.True(win.Winss[0].isVisible);
        Assert.Equal("支付失败", Message(win, 0).Text);
        Assert.Equal("0", Db.GetGameInfo("Gold"));
        Assert.Equal("0", Db.GetPublicInfoDict("GiftBuyTimes")[1]);
        Assert.False(shop.shopItems[0].isBought);

        // Five frames later the application has requested a quit.
        EngineHost.Frames(5);
        Assert.True(Application.IsQuitRequested);
    }

    // A paid answer (set by this test) gives the pack's items and marks it bought
    [Fact]
    public void ShopPaidPackGivesItsItemsAndIsMarkedBought()
    {
        UiScene();
        PopWinManager pop;
        WinManager win;
        BuildWindows(out pop, out win);
        // The main menu is built before the purchase, so its Gift1 flag can be checked after the
        // pack is bought.
        MainUIContext main = BuildMainMenu();
        ContextHolder holder = new GameObject("ShopUI").AddComponent<ContextHolder>();
        holder.Context = new ShopContext();
        ShopContext shop = (ShopContext)holder.Context;

        // NextPayResult sets the answer to the next pay call, so this purchase succeeds.
        AndroidDevice.NextPayResult = AndroidDevice.PaidResult;
        shop.shopItems[0].ClickBuyBtn();
        Assert.Equal("1000", Db.GetGameInfo("Gold"));
        Assert.Equal("50", Db.GetGameInfo("Gem"));
        Assert.Equal("1", Db.GetPublicInfoDict("GiftBuyTimes")[1]);
        Assert.True(shop.shopItems[0].isBought);
        Assert.False(main.Gift1);
        Assert.False(win.Winss[0].isVisible);

        // Resource packs (buy type 1) stay on sale after a purchase.
        shop.ClickTab(1);
        AndroidDevice.NextPayResult = AndroidDevice.PaidResult;
        shop.shopItems[0].ClickBuyBtn();
        // The resource pack adds 5000 gold to the 1000 already granted and stays on sale under pay
        // code 0104.
        Assert.Equal("6000", Db.GetGameInfo("Gold"));
        Assert.False(shop.shopItems[0].isBought);
        Assert.Equal("pay:0104", AndroidDevice.Calls.Last());
    }

    [Fact]
    public void PartnerUpgradesWithGoldAndPiecesCoveringShortPiecesFromUniversalOnes()
    {
        UIContext ui = UiScene();
        PopWinManager pop;
        WinManager win;
        BuildWindows(out pop, out win);
        // Partner 1 is level 1 with 15 pieces, and partner 2 is locked with 5, which is what the
        // names, levels, totals and button texts below reflect.
        Db.SavePublicInfo("PartnerLevel", 1, "1");
        Db.SavePublicInfo("PartnerPiece", 1, "15");
        Db.SavePublicInfo("PartnerPiece", 2, "5");
        PartnerContext page = PartnerPage(ui);
        Assert.Equal(new[] { "飞鸟伙伴", "火鸟伙伴" }, page.partnerItems.Select(p => p.Name));
        Assert.Equal(new[] { 1, 0 }, page.partnerItems.Select(p => p.Level));
        Assert.Equal(new[] { 15, 5 }, page.partnerItems.Select(p => p.PieceTotal));
        Assert.Equal(new[] { "升级", "解锁" }, page.partnerItems.Select(p => p.BtnText));
        PartnerItemContext partner = page.partnerItems[0];
        Assert.Equal("partner1", partner.IconImg.name);
        Assert.Equal(20, partner.PieceCount);
        Assert.Equal(1000, partner.GoldCount);
        Assert.Equal("攻击+10%", partner.Gift1);
        Assert.Equal("生命+5", partner.Gift2);

        // 500 gold is short of the 1000 cost, so GiftPacks[3] opens and the level stays at 1.
        ui.Gold = 500;
        partner.UpLevel();
        Assert.True(pop.GiftPacks[3].isVisible);
        Assert.Equal(1, partner.Level);

        ui.Gold = 1000;
        // 15 own pieces are short of the 20 needed, so with 10 universal pieces a type-3
        // confirmation opens instead of an upgrade.
        ui.PartnerPieceCount = 10;
        partner.UpLevel();
        Assert.True(win.Winss[WinManager.WindowType.Type3].isVisible);
        Assert.Equal(new List<int> { 120000, 10 }, Message(win, 3).Values);
        // Closing the confirmation spends nothing: the level stays 1 and the 10 universal pieces
        // remain.
        Message(win, 3).ClickClose();
        Assert.False(win.Winss[3].isVisible);
        Assert.Equal(1, partner.Level);
        Assert.Equal(10, ui.PartnerPieceCount);
        partner.UpLevel();
        // Confirming upgrades to level 2 and, by the assertions, empties gold, universal pieces
        // and partner 1's pieces; the next level needs 30 pieces.
        Message(win, 3).ClickOk();
        Assert.False(win.Winss[3].isVisible);
        Assert.Equal(2, partner.Level);
        Assert.Equal("0", Db.GetGameInfo("PartnerPieceCount"));
        Assert.Equal("0", Db.GetGameInfo("Gold"));
        Assert.Equal("0", Db.GetPublicInfoDict("PartnerPiece")[1]);
        Assert.Equal("2", Db.GetPublicInfoDict("PartnerLevel")[1]);
        Assert.Equal(30, partner.PieceCount);
    }

    // Too few pieces of either kind; enough own pieces unlock and select the partner
    [Fact]
    public void PartnerShortOfPiecesTipsAndUnlockWithOwnPiecesSelectsIt()
    {
        UIContext ui = UiScene();
        PopWinManager pop;
        WinManager win;
        BuildWindows(out pop, out win);
        Db.SavePublicInfo("PartnerPiece", 2, "5");
        PartnerItemContext partner = PartnerPage(ui).partnerItems[1];
        // 5 pieces and no universal ones are too few to unlock partner 2, so the type-0 window
        // shows a tip and the level stays 0.
        partner.UpLevel();
        Assert.Equal("碎片不足！", Message(win, 0).Text);
        Assert.Equal(0, partner.Level);

        ItemUtil.Add(31002, 7);
        // The page is fetched again so the item is built from the counts stored after
        // ItemUtil.Add.
        partner = PartnerPage(ui).partnerItems[1];
        partner.UpLevel();
        // Unlocking raises partner 2 to level 1, leaves 2 of its pieces stored, selects it as
        // Partner 21002, and the next level needs 20 pieces.
        Assert.Equal(1, partner.Level);
        Assert.Equal("升级", partner.BtnText);
        Assert.Equal("2", Db.GetPublicInfoDict("PartnerPiece")[2]);
        Assert.Equal("1", Db.GetPublicInfoDict("PartnerLevel")[2]);
        Assert.Equal("21002", Db.GetGameInfo("Partner"));
        Assert.Equal(20, partner.PieceCount);
    }
}
