/*
 * Tests for the limited-time task panel, pop-up windows, the guide and the settings connector, as
 * one part of the partial UiShellTests. Builders add each panel inactive with the components and
 * child paths its code looks up. They activate it last and run one frame, so its start-up has
 * finished before the test acts. Progress goes in and out through Db's game info and public info
 * tables. The tests seed these before building and check them after each tap. Day and gift-pack
 * indexes are zero-based in UI lists, while Db keys and ids are one-based.
 */
using System;
using Devdog.InventorySystem.UI;
using Slash.Unity.DataBind.Core.Presentation;
using SolbeTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public partial class UiShellTests
{
    /// <summary>The limited-time panel: seven day toggles (DisplayTxt, State), progress slider, claim button, reward list.</summary>
    private static TimeLimitsUIMgr BuildTimeLimits(UIControllerMono controller)
    {
        GameObject panel = new GameObject("TimeLimitsPanel");
        panel.SetActive(false);
        TimeLimitsUIMgr mgr = panel.AddComponent<TimeLimitsUIMgr>();
        mgr.getBtn = Child(panel, "GetBtn").AddComponent<Button>();
        Child(panel, "GetBtn/Image").AddComponent<Image>();
        // The claim button calls the TimeLimitsCheckManager singleton directly, not a method on
        // the panel.
        mgr.getBtn.onClick.AddListener(MonoSingletonBase<TimeLimitsCheckManager>.Instance.ClickGetAward);
        // The test later checks the sprite shown on the button by its name, btngeted, after a
        // claim.
        mgr.normalIcon = Resources.Load<Sprite>("Icon/btnget");
        mgr.GetedIcon = Resources.Load<Sprite>("Icon/btngeted");
        mgr.overIcon = Resources.Load<Sprite>("Icon/btnover");
        mgr.slider = Child(panel, "Slider").AddComponent<Slider>();
        Child(panel, "Slider/Text").AddComponent<Text>();
        mgr.taskTips = Child(panel, "Tips").AddComponent<Text>();
        mgr.tab = Child(panel, "Tab");
        // Seven toggles Day1 to Day7, each with a State child that starts hidden and later marks a
        // claimed day.
        for (int i = 1; i <= 7; i++)
        {
            GameObject toggle = Child(mgr.tab, "Day" + i);
            toggle.AddComponent<Toggle>();
            Child(toggle, "DisplayTxt");
            Child(toggle, "State").SetActive(false);
        }
        GameObject task = Child(panel, "Task");
        TimeLimitsTaskMono mono = task.AddComponent<TimeLimitsTaskMono>();
        mono.giftItem = Child(task, "List/Item");
        Child(mono.giftItem, "Icon").AddComponent<Image>();
        Child(mono.giftItem, "Desc").AddComponent<Text>();
        // The gift item is a hidden template, and GiftTexts counts only active items, so it is
        // never listed.
        mono.giftItem.SetActive(false);
        // The controller gets the task view before the panel is activated.
        controller.TimeLimitsUIMono = mono;
        panel.SetActive(true);
        EngineHost.Frame();
        return mgr;
    }

    private static string[] GiftTexts(TimeLimitsUIMgr mgr)
    {
        // Returns the Desc text of each active item under Task/List, in child order.
        Transform list = mgr.transform.Find("Task/List");
        System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
        for (int i = 0; i < list.childCount; i++)
        {
            if (list.GetChild(i).gameObject.activeSelf)
            {
                texts.Add(list.GetChild(i).Find("Desc").GetComponent<Text>().text);
            }
        }
        return texts.ToArray();
    }

    [Fact]
    public void LimitedTimeTaskShowsProgressAndClaimsAwardsOnceWithMarkers()
    {
        UiScene();
        UIControllerMono controller = BuildController();
        // The selected level is saved before building, so day 1's task of passing level 5 counts
        // as 5/5.
        Db.SaveGameInfo("GameCurSelectLevel", "6");
        TimeLimitsUIMgr mgr = BuildTimeLimits(controller);

        // Toggle index 1 is the second day; Db state keys start at 1.
        mgr.SetToggle(1);
        EngineHost.Frame();
        Assert.Equal(" 第2天无尽模式达到3次", mgr.taskTips.text);
        Assert.Equal("(0/3)", mgr.slider.GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { "金币x800", "体力x10" }, GiftTexts(mgr));
        // At 0/3 nothing is claimable, so the button is disabled.
        Assert.False(mgr.getBtn.interactable);

        mgr.SetToggle(0);
        EngineHost.Frame();
        Assert.Equal(" 第1天通过第5关", mgr.taskTips.text);
        Assert.Equal("(5/5)", mgr.slider.GetComponentInChildren<Text>().text);
        Assert.Equal(1f, mgr.slider.value);
        Assert.Equal(new[] { "金币x500", "宝石x20" }, GiftTexts(mgr));
        // A finished day is stored as state "1", the button is enabled and the day's State marker
        // is still hidden.
        Assert.Equal("1", Db.GetPublicInfoDict("TimeLimitsTaskCurState")[1]);
        Assert.True(mgr.getBtn.interactable);
        Assert.False(mgr.tab.transform.Find("Day1/State").gameObject.activeSelf);

        // With no earlier balance, one claim sets gold to 500 and gems to 20 and shows the awards
        // window.
        EventSystem.Click(mgr.getBtn.gameObject);
        Assert.Equal("500", Db.GetGameInfo("Gold"));
        Assert.Equal("20", Db.GetGameInfo("Gem"));
        AwardsMono awards = controller.AwardsMono;
        Assert.True(awards.gameObject.activeSelf);
        awards.Hide();
        EngineHost.Frame();
        // After the awards window is hidden, the day becomes state "2", gets its marker and shows
        // the claimed icon.
        Assert.Equal("2", Db.GetPublicInfoDict("TimeLimitsTaskCurState")[1]);
        Assert.True(mgr.tab.transform.Find("Day1/State").gameObject.activeSelf);
        Assert.False(mgr.getBtn.interactable);
        Assert.Equal("btngeted", mgr.getBtn.GetComponentInChildren<Image>().sprite.name);

        // Invoking the button again leaves gold at 500.
        mgr.getBtn.onClick.Invoke();
        Assert.Equal("500", Db.GetGameInfo("Gold"));
    }

    // The day the activity is on marks earlier days over and later ones not started
    [Fact]
    public void LimitedTimeActiveDayMarksPastDaysOverAndEndsAfterTheLastDay()
    {
        UiScene();
        TimeLimitsCheckManager check = MonoSingletonBase<TimeLimitsCheckManager>.Instance;
        // The start time is 2 days 1 hour ago. Day 1 is stored as "2" and day 2 as "1".
        Db.SaveGameInfo("TimeLimitsStartTime", DateTime.Now.AddDays(-2).AddHours(-1).Ticks.ToString());
        Db.SavePublicInfo("TimeLimitsTaskCurState", 1, "2");
        Db.SavePublicInfo("TimeLimitsTaskCurState", 2, "1");
        TimeLimitsTaskItemContext day4 = MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask.Items[3];
        // With 2 days 1 hour elapsed, GetActiveDay returns 3. It keeps the stored states of
        // earlier days, sets day 3 to "0" and days 4 to 7 to "-1".
        Assert.Equal(3, check.GetActiveDay());
        Assert.Equal(new[] { "2", "1", "0", "-1", "-1", "-1", "-1" }, Db.GetPublicInfo("TimeLimitsTaskCurState"));
        Assert.Equal(TimeLimitsTaskState.NotStarted, day4.timeLimitsTaskState);
        // Seven days less 2 days 1 hour and a few moments leaves 4 days 22 hours and some minutes.
        Assert.StartsWith("4天22:", check.GetTicks());

        // After 8 days GetActiveDay returns 0. Every day not already "2" or "1" becomes "3", item
        // contexts read TimeOver, and the countdown is empty.
        Db.SaveGameInfo("TimeLimitsStartTime", DateTime.Now.AddDays(-8).Ticks.ToString());
        Assert.Equal(0, check.GetActiveDay());
        Assert.Equal(new[] { "2", "1", "3", "3", "3", "3", "3" }, Db.GetPublicInfo("TimeLimitsTaskCurState"));
        Assert.Equal(TimeLimitsTaskState.TimeOver, day4.timeLimitsTaskState);
        Assert.Equal("", check.GetTicks());
    }

    [Fact]
    public void PopUpsShowGiftPacksAndMessagesAndRunTheirCallbacksOnce()
    {
        UIContext ui = UiScene();
        PopWinManager pop;
        WinManager win;
        BuildWindows(out pop, out win);

        int calls = 0;
        // Tip opens message window 0 with the given callback.
        UIManager.Tip("体力不足", () => calls++);
        Assert.True(win.Winss[0].isVisible);
        Assert.Equal("体力不足", Message(win, 0).Text);
        Message(win, 0).ClickOk();
        Assert.False(win.Winss[0].isVisible);
        Message(win, 0).ClickClose();
        // After OK and then close, the callback has run once in total.
        Assert.Equal(1, calls);

        UIManager.Tip("再试一次", () => calls += 10);
        // A 1 s delayed close: still visible at 0.5 s, hidden by 1.2 s. Only then does the
        // callback run, taking calls from 1 to 11.
        win.CloseWin(0, 1f);
        EngineHost.RunSeconds(0.5f);
        Assert.True(win.Winss[0].isVisible);
        Assert.Equal(1, calls);
        EngineHost.RunSeconds(0.7f);
        Assert.False(win.Winss[0].isVisible);
        Assert.Equal(11, calls);

        // Gift pack id 3 opens window index 2, and the returned context is the one its
        // ContextHolder carries.
        GiftPackContext pack = pop.ShowGiftPack(3);
        Assert.True(pop.GiftPacks[2].isVisible);
        Assert.Same(pack, pop.GiftPacks[2].GetComponent<ContextHolder>().Context);
        pack.ClickClose();
        Assert.False(pop.GiftPacks[2].isVisible);

        // The string id "2" maps to index 1, and that pack's context is flagged to use the guide
        // hand.
        ui.ShowGiftPackUseGuideHand("2");
        GiftPackContext guided = (GiftPackContext)pop.GiftPacks[1].GetComponent<ContextHolder>().Context;
        Assert.True(guided.isUseGuideHand);
        ui.ShowGiftPack("5");
        Assert.True(pop.GiftPacks[4].isVisible);
        // ClosePopup hides every gift pack window, not only the last one opened.
        pop.ClosePopup();
        foreach (UIWindow window in pop.GiftPacks)
        {
            Assert.False(window.isVisible);
        }
    }

    /// <summary>The guide's canvas paths, its three panels (each with a Button) and the partner page.</summary>
    private static GuideControl BuildGuide()
    {
        // GameObject.Find finds only active objects, so this needs the active Canvas set up by
        // UiScene.
        GameObject canvas = GameObject.Find("Canvas");
        // These are the canvas paths the guide points at; each guide panel below starts hidden
        // with its own Button.
        Child(canvas, "MainUI/Main/RightPanel/btngo");
        Child(canvas, "SelectLevelUI/SelectLevel/RightPanel/Bottom/ToGo");
        GameObject role = Child(canvas, "Guide/RoleUI");
        role.SetActive(false);
        Child(role, "Button").AddComponent<Button>();
        Child(role, "NodeGuide/Mask");
        Child(role, "NodeGuide/Image");
        Child(role, "NodeGuide/Effect");
        role.AddComponent<GuideRoleLevelUpUI>();
        GameObject partner = Child(canvas, "Guide/PartnerUI");
        partner.SetActive(false);
        Child(partner, "Button").AddComponent<Button>();
        partner.AddComponent<GuidePartnerUI>();
        GameObject newRole = Child(canvas, "Guide/NewRoleUI");
        newRole.SetActive(false);
        Child(newRole, "Button").AddComponent<Button>();
        newRole.AddComponent<GuideNewRoleUI>();
        Child(canvas, "PartnerUI/Partner/TopPanel/CloseBtn");
        GameObject guide = Child(canvas, "GuideControl");
        guide.SetActive(false);
        // GuideControl is added while inactive and activated only after partnerContent holds
        // Partner1.
        GuideControl control = guide.AddComponent<GuideControl>();
        control.partnerContent = Child(canvas, "PartnerUI/Partner/List/Content");
        Child(control.partnerContent, "Partner1");
        guide.SetActive(true);
        EngineHost.Frame();
        return control;
    }

    private static GameObject Find(string path)
    {
        // Transform.Find also reaches inactive children, so hidden guide panels can be looked up
        // by path.
        return GameObject.Find("Canvas").transform.Find(path).gameObject;
    }

    [Fact]
    public void GuideStepsFollowThePassedLevels()
    {
        UIContext ui = UiScene();
        new RoleContext();
        GuideControl guide = BuildGuide();
        HighlightMask mask = guide.scHighlightMask;
        GameObject btngo = Find("MainUI/Main/RightPanel/btngo");
        GameObject toGo = Find("SelectLevelUI/SelectLevel/RightPanel/Bottom/ToGo");
        Assert.True(guide.IsGuiding);
        // With nothing saved, the guide starts by pointing the mask at btngo, and tapping it ends
        // that guiding step.
        Assert.Same(btngo, mask.target);
        EventSystem.Click(btngo);
        Assert.False(guide.IsGuiding);

        ui.SetPage("SelectLevelUI");
        EngineHost.Frame();
        // On the SelectLevelUI page the mask moves to ToGo and shows.
        Assert.Same(toGo, mask.target);
        Assert.True(mask.isShow);

        // Level 1 is saved as "3" before tapping ToGo, which brings up the role level-up panel.
        Db.SavePublicInfo("AllLevelData", 1, "3");
        EventSystem.Click(toGo);
        EngineHost.Frame();
        GameObject levelUp = Find("Guide/RoleUI");
        Assert.True(levelUp.activeSelf);
        EngineHost.RunSeconds(2.3f);
        // The level-up panel accepts a touch only after about 2.3 s.
        Assert.True(levelUp.GetComponent<GuideRoleLevelUpUI>().canTouch);
        EventSystem.Click(levelUp.transform.Find("Button").gameObject);
        // The tap raises role 1 to level 2, closes the panel and returns the mask to ToGo.
        Assert.Equal("2", Db.GetPublicInfoDict("RoleLevel")[1]);
        Assert.False(levelUp.activeSelf);
        EngineHost.Frame();
        Assert.Same(toGo, mask.target);

        Db.SavePublicInfo("AllLevelData", 2, "3");
        EventSystem.Click(toGo);
        // With level 2 saved, the partner panel appears within two frames.
        EngineHost.Frames(2);
        GameObject partnerPanel = Find("Guide/PartnerUI");
        Assert.True(partnerPanel.activeSelf);
        // Hidden and shown again, the panel still takes the touch.
        partnerPanel.SetActive(false);
        partnerPanel.SetActive(true);
        EventSystem.Click(partnerPanel.transform.Find("Button").gameObject);
        // The tap sets partner 1 to level 1, saves it as the current partner and switches to the
        // PartnerUI page.
        Assert.Equal("1", Db.GetPublicInfoDict("PartnerLevel")[1]);
        Assert.Equal("21001", Db.GetGameInfo("Partner"));
        Assert.Equal("PartnerUI", ui.Page);
        EngineHost.RunSeconds(1f);
        // A second later the mask targets the first partner in the list. Tapping it moves the mask
        // to the close button, and closing ends the guide.
        Assert.Same(guide.partnerContent.transform.GetChild(0).gameObject, mask.target);
        EventSystem.Click(mask.target);
        GameObject back = Find("PartnerUI/Partner/TopPanel/CloseBtn");
        Assert.Same(back, mask.target);
        EventSystem.Click(back);
        Assert.False(guide.IsGuiding);
    }

    // After level 4 the new role panel starts level 4 with the trial role; three crowns end the guide
    [Fact]
    public void GuideAfterLevelFourTriesTheNewRoleThenEndsWithThreeCrowns()
    {
        UIContext ui = UiScene();
        // Levels 1 to 4 are saved as "1" before the guide is built.
        for (int id = 1; id <= 4; id++)
        {
            Db.SavePublicInfo("AllLevelData", id, "1");
        }
        ui.SetPage("SelectLevelUI");
        GuideControl guide = BuildGuide();
        GameObject newRole = Find("Guide/NewRoleUI");
        Assert.True(newRole.activeSelf);
        Assert.True(guide.IsGuiding);

        EventSystem.Click(newRole.transform.Find("Button").gameObject);
        // The tap starts level 4 with role 5 and power 25 and loads the Loading scene.
        Assert.Equal("4", Db.GetGameInfo("GameCurSelectLevel"));
        Assert.Equal("5", Db.GetGameInfo("CurRoleId"));
        Assert.Equal("25", Db.GetGameInfo("Power"));
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);

        // The engine is reset and a new UI scene is built. With level 4 saved as "3", the guide
        // saves itself over on start and does not show the panel.
        EngineHost.Reset();
        ui = UiScene();
        Db.SavePublicInfo("AllLevelData", 4, "3");
        ui.SetPage("SelectLevelUI");
        guide = BuildGuide();
        Assert.Equal("1", Db.GetGameInfo("IsGuideOver"));
        Assert.True(guide.IsGuideOver);
        Assert.False(Find("Guide/NewRoleUI").activeSelf);
    }

    [Fact]
    public void SettingsMoreGamesAndExitGoThroughTheConnector()
    {
        GameSettingContext settings = new GameSettingContext();
        // MoreGame calls the device without quitting. Exit calls it and then requests quit, so the
        // calls come in that order.
        settings.MoreGame();
        Assert.False(Application.IsQuitRequested);
        settings.Exit();
        Assert.Equal(new[] { "moreGame", "exitGame" }, AndroidDevice.Calls);
        Assert.True(Application.IsQuitRequested);
    }
}
