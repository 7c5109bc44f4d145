/*
 * Drives the game's loading screen, run entry and payment code through the stub engine one frame
 * at a time, and checks the screens, saved data and callbacks they produce. The scene tests
 * register the Loading and RunScene builders before any scene loads. They then advance time with
 * EngineHost.Frame, Frames, RunSeconds or RunUntil and look up objects by name in the hierarchy.
 * The entry tests fill DBMgr start-item slots through SetStartItem and call
 * IntoGameUtil.DealWithIntoGame directly. The pay tests drive PayBuildPayManage against
 * AndroidDevice answers and a local RedeemServer on a free port, and the static exchangeServer
 * address is put back in a finally block so later tests see the original.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Devdog.InventorySystem.UI;
using RenderHeads.Media.AVProVideo;
using SolbeTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The loading screen into a run, plain loading without the intro, entering a run, and payment
/// with redeem codes.
/// </summary>
public class LoadingPaymentTests : GameTest
{
    [Fact]
    public void RunLoadingPlaysTheIntroStagesTheBarPaysTheWonBetTakesThePhotoAndStartsTheRun()
    {
        // Loading and RunScene must be registered before ToGo asks for them, and the run scene is
        // the minimal one from BuildRunScene.
        LoadingScene.Register();
        SceneManager.RegisterScene("Loading", LoadingScene.BuildScreens);
        SceneManager.RegisterScene("RunScene", BuildRunScene);
        SceneManager.LoadScene("UI");
        // Lets the loaded UI scene run one frame before ToGo is called on its ContextMgr.
        EngineHost.Frame();
        // FirstEnter true selects the logo-and-intro path, and the check after the next frame
        // shows that the loading screen clears it.
        GlobalVarMgr.FirstEnter = true;
        MonoSingletonBase<ContextMgr>.Instance.SelectLevel.ToGo();
        Assert.Equal(LoadingType.type_runScene, GlobalVarMgr.loadingSceneType);
        Transform canvas = GameObject.Find("CanvasLoading").transform;
        LoadingGame game = canvas.GetComponentInChildren<LoadingGame>();
        GameObject logo = canvas.Find("Image").gameObject;
        GameObject movie = canvas.Find("MoviePlayer").gameObject;

        // First entry: the logo for 3 s, then the intro video for 5.5 s.
        EngineHost.Frame();
        Assert.True(logo.activeSelf);
        Assert.False(GlobalVarMgr.FirstEnter);
        // 3.1 s rather than 3 s gives the logo's 3 s timer a margin of one frame's time.
        EngineHost.RunSeconds(3.1f);
        Assert.False(logo.activeSelf);
        Assert.True(movie.activeSelf);
        Assert.True(movie.GetComponent<MediaPlayer>().isPlaying);
        EngineHost.RunSeconds(5.5f);
        Assert.False(movie.activeSelf);

        // Staged bar: it climbs to 80 and waits there for the race's winner.
        RunUntil(() => game.PercentText.text == "游戏加载中...80%");
        Assert.StartsWith("小贴士：", game.DesText.text);
        // Five more frames with WinId still 0 show that the bar holds at 80% while no bear has
        // won.
        EngineHost.Frames(5);
        Assert.Equal(0, game.WinId);
        Assert.Equal("游戏加载中...80%", game.PercentText.text);
        RunUntil(() => game.WinId > 0);

        // The photo: the camera's next render hands its picture to the photo.
        Assert.Null(game.Photo.texture);
        game.CameraTran.GetComponent<Camera>().Render();
        Texture photo = game.Photo.texture;
        Assert.NotNull(photo);
        Assert.True(game.Photo.gameObject.activeSelf);
        game.CameraTran.GetComponent<Camera>().Render();
        Assert.Same(photo, game.Photo.texture);

        // The bet is taken until the result shows: the chosen button stays, disabled; the others go.
        Button chosen = game.BtnTrans[game.WinId - 1].GetComponent<Button>();
        chosen.onClick.Invoke();
        Assert.False(chosen.interactable);
        Assert.Single(game.BtnTrans, t => t.gameObject.activeSelf);

        // HintText stays empty until the result is shown, and the reward of 100 gold here matches
        // the Gold value checked after the scene switch.
        RunUntil(() => game.HintText.text != "");
        Assert.Equal("恭喜您猜对了，获得奖励金币100", game.HintText.text);
        // The loading canvas disappears only once RunScene replaces it, and by then the bar must
        // read 100% and Time.timeScale must be back at 1.
        RunUntil(() => GameObject.Find("CanvasLoading") == null);
        Assert.Equal("游戏加载中...100%", game.PercentText.text);
        Assert.Equal("RunScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("100", Singleton<DBMgr>.Instance.GetGameInfo("Gold"));
        Assert.False(PayBuildPayManage.Instance.isIniting);

        // The run has started: the runner moves.
        Transform role = GameObject.Find("Role").transform;
        Assert.False(role.GetComponent<RoleController>().isStopRun);
        float x = role.position.x;
        EngineHost.Frames(3);
        Assert.True(role.position.x > x);
    }

    [Fact]
    public void ALostBetNamesTheWinnerAndPaysNoGold()
    {
        LoadingScene.Register();
        SceneManager.RegisterScene("Loading", LoadingScene.BuildScreens);
        SceneManager.RegisterScene("RunScene", BuildRunScene);
        SceneManager.LoadScene("UI");
        EngineHost.Frame();
        // FirstEnter false skips the logo and the intro, so the movie is already inactive after
        // the first frame.
        GlobalVarMgr.FirstEnter = false;
        MonoSingletonBase<ContextMgr>.Instance.SelectLevel.ToGo();
        LoadingGame game = GameObject.Find("CanvasLoading").GetComponentInChildren<LoadingGame>();
        EngineHost.Frame();
        Assert.False(GameObject.Find("CanvasLoading").transform.Find("MoviePlayer").gameObject.activeSelf);

        RunUntil(() => game.WinId > 0);
        // The bears swim at 10 frames a second times their rate's 0.4: rates 1 to 4.
        Assert.All(game.BearTrans, b => Assert.Contains(Math.Round(b.GetComponent<UGUISpriteAnimation>().FPS, 3), new[] { 4.0, 8.0, 12.0, 16.0 }));
        // Rate 4 gives 4 × 0.4 × 10 = 16 frames a second, and a hundred calls to RandomSpeed must
        // produce that top rate for bear 0 at least once.
        var rates = new System.Collections.Generic.HashSet<double>();
        for (int i = 0; i < 100; i++)
        {
            game.SendMessage("RandomSpeed");
            rates.Add(Math.Round(game.BearTrans[0].GetComponent<UGUISpriteAnimation>().FPS, 3));
        }
        Assert.Contains(16.0, rates);
        // WinId is 1 to 3, so WinId % 3 never equals the winner's index WinId - 1: winner 1 gives
        // button 1, winner 2 gives button 2, and winner 3 gives button 0.
        int loser = game.WinId % 3;
        game.BtnTrans[loser].GetComponent<Button>().onClick.Invoke();
        RunUntil(() => GameObject.Find("CanvasLoading") == null);

        // The three bear names are in button order, so WinId - 1 indexes them just as it indexes
        // BtnTrans.
        string[] names = { "特工熊", "钢铁熊", "功夫熊" };
        Assert.Equal("很遗憾您猜错了，获胜者是“" + names[game.WinId - 1] + "”", game.HintText.text);
        Assert.Equal("0", Singleton<DBMgr>.Instance.GetGameInfo("Gold"));
    }

    [Fact]
    public void PlainLoadingSkipsTheLogoAndIntroAfterTheFirstEntry()
    {
        LoadingScene.Register();
        SceneManager.RegisterScene("Loading", LoadingScene.BuildScreens);
        // Setting the type by hand and loading Loading directly bypasses ToGo, and the screen is
        // expected to end in the UI scene.
        GlobalVarMgr.loadingSceneType = LoadingType.type_UIScene;
        GlobalVarMgr.FirstEnter = false;
        SceneManager.LoadScene("Loading");
        Transform canvas = GameObject.Find("CanvasLoading").transform;
        MediaPlayer movie = canvas.Find("MoviePlayer").GetComponent<MediaPlayer>();
        Text progress = canvas.Find("LoadingPanel/PanelNormal/Slider/Text").GetComponent<Text>();

        EngineHost.Frames(10);
        Assert.False(canvas.Find("Image").gameObject.activeSelf);
        Assert.NotEqual("", progress.text);

        // The logo and intro alone would take 7.5 s.
        EngineHost.RunSeconds(5f);
        Assert.False(movie.isPlaying);
        // The plain bar shows only the percentage, without the prefix the run screen uses.
        Assert.Equal("100%", progress.text);
        Assert.Equal("UI", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EnteringAFindGemRunSpendsSelectedStartItemsAndCountsTheEntry()
    {
        DBMgr db = Singleton<DBMgr>.Instance;
        // Slot 1 holds 2 and is selected, slot 2 holds 0 but is selected and marked in use, and
        // slot 3 holds 5 unselected. After entry only slot 1 is spent (2 to 1) and marked in use,
        // slot 2's mark is cleared, and slot 3 is left as it was.
        SetStartItem(1, "2", "true", "false");
        SetStartItem(2, "0", "true", "true");
        SetStartItem(3, "5", "false", "false");
        GlobalVarMgr.CurFightType = FightType.findGem;

        IntoGameUtil.DealWithIntoGame();

        Assert.Equal(new List<string> { "1", "0", "5" }, db.GetPublicInfo("OpenPropCount"));
        Assert.Equal(new List<string> { "true", "false", "false" }, db.GetPublicInfo("OpenPropGameUsingState"));
        Assert.Equal("1", db.GetGameInfo("FindGemCurCount"));
        // A second entry raises the count to 2 and spends slot 1's last item, so its count ends at
        // 0.
        IntoGameUtil.DealWithIntoGame();
        Assert.Equal("2", db.GetGameInfo("FindGemCurCount"));
        Assert.Equal("0", db.GetPublicInfo("OpenPropCount")[0]);
    }

    [Fact]
    public void ACommonRunSpendsNoStartItemsClearsTheirInUseMarksAndCountsNoFindGem()
    {
        DBMgr db = Singleton<DBMgr>.Instance;
        // In a common run the count of 2 stays, the in-use mark goes from true to false, and
        // FindGemCurCount stays at 0.
        SetStartItem(1, "2", "true", "true");
        GlobalVarMgr.CurFightType = FightType.common;

        IntoGameUtil.DealWithIntoGame();

        Assert.Equal("2", db.GetPublicInfo("OpenPropCount")[0]);
        Assert.Equal("false", db.GetPublicInfo("OpenPropGameUsingState")[0]);
        Assert.Equal("0", db.GetGameInfo("FindGemCurCount"));
    }

    [Fact]
    public void PayIsAnsweredUnpaidUnlessTheDevicePaysAndEachAnswerReachesItsCallbackOnce()
    {
        PayBuildPayManage manage = PayBuildPayManage.Instance;
        List<string> results = new List<string>();

        // Pay answers at once, so the list is checked straight after the call: the device's
        // default answer reaches the callback as "3000", and the device must have received
        // "pay:0103".
        manage.Pay(3, r => results.Add(r));
        Assert.Equal(new List<string> { "3000" }, results);
        Assert.Contains("pay:0103", AndroidDevice.Calls);

        // Only the next pay is answered with PaidResult, which the callback receives as "Success".
        AndroidDevice.NextPayResult = AndroidDevice.PaidResult;
        manage.Pay(4, r => results.Add(r));
        Assert.Equal(new List<string> { "3000", "Success" }, results);

        // A late repeated answer finds no callback waiting.
        manage.gameObject.SendMessage("CallBack", AndroidDevice.PaidResult);
        Assert.Equal(2, results.Count);
    }

    [Fact]
    public void RedeemCodeIsAnsweredByTheServerAndADownServerShowsTheNetworkTip()
    {
        // The static address is saved so the finally block can restore it for later tests.
        string server = PayBuildPayManage.exchangeServer;
        int port = FreePort();
        Stubs.RedeemServer redeem = new Stubs.RedeemServer(new Dictionary<string, string> { { "GIFT 1", "1|100" } });
        redeem.Start(port);
        try
        {
            // Points exchanges at the local RedeemServer, whose only code "GIFT 1" answers with
            // the award "1|100".
            PayBuildPayManage.exchangeServer = "127.0.0.1:" + port;
            PayBuildPayManage manage = PayBuildPayManage.Instance;
            GameObject tip = BuildTipWindow();
            List<string> answers = new List<string>();
            manage.ExchangeCallBack = a => answers.Add(a);

            // Exchange is a coroutine, so RunUntil has to drive frames while the HTTP answer
            // arrives, and the server's JSON reaches ExchangeCallBack unchanged.
            manage.StartCoroutine(manage.Exchange("GIFT 1"));
            RunUntil(() => answers.Count == 1);
            Assert.Equal("{\"code\":0,\"msg\":\"ok\",\"award\":\"1|100\"}", answers[0]);
            Assert.False(tip.activeSelf);

            // With the server stopped, the next exchange must open the tip window and must not add
            // a second answer.
            redeem.Stop();
            manage.StartCoroutine(manage.Exchange("GIFT 2"));
            RunUntil(() => tip.activeSelf);
            Assert.Single(answers);
        }
        finally
        {
            redeem.Stop();
            PayBuildPayManage.exchangeServer = server;
        }
    }

    /// <summary>
    /// Writes the three saved values of one start-item slot under the same id: count, selected in
    /// the UI, and in use in a game. Ids 1 to 3 come back from GetPublicInfo at indexes 0 to 2.
    /// </summary>
    private static void SetStartItem(int id, string count, string selected, string inUse)
    {
        DBMgr db = Singleton<DBMgr>.Instance;
        db.SavePublicInfo("OpenPropCount", id, count);
        db.SavePublicInfo("OpenPropUISelectedState", id, selected);
        db.SavePublicInfo("OpenPropGameUsingState", id, inUse);
    }

    /// <summary>
    /// GameTest's reset of GlobalVarMgr (TypeInitializer.Invoke) leaves the values as they were on
    /// this runtime: put back the ones these tests change.
    /// </summary>
    /// <summary>
    /// Runs frames until the condition holds (real waits for the HTTP answers), failing after about 20 s.
    /// </summary>
    private static void RunUntil(Func<bool> condition)
    {
        // The condition is checked before each frame, so a condition that already holds runs no
        // frames. Frames 301 to 599 also sleep 20 ms each, about 6 s in all, to give real network
        // replies time to arrive, and frame 600 fails the test.
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < 600, "condition not reached");
            EngineHost.Frame();
            if (i > 300)
            {
                System.Threading.Thread.Sleep(20);
            }
        }
    }

    private static int FreePort()
    {
        // Port 0 lets the system choose a free loopback port, and the listener is stopped straight
        // away so that RedeemServer can bind to that port.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// The run scene as the loading screen meets it: its own event system and the runner.
    /// </summary>
    private static void BuildRunScene()
    {
        // A bare object named EventSystem with no components, plus the Role object carrying the
        // RoleController that the first test finds by name.
        new GameObject("EventSystem");
        new GameObject("Role").AddComponent<RoleController>();
    }

    /// <summary>
    /// The window manager with its tip window (window 0), hidden.
    /// </summary>
    private static GameObject BuildTipWindow()
    {
        GameObject tip = new GameObject("TipWin");
        // The tip starts inactive, so activeSelf turning true shows that the network tip was
        // opened.
        tip.SetActive(false);
        MonoSingletonBase<WinManager>.Instance.Winss.Add(tip.AddComponent<UIWindow>());
        return tip;
    }
}
