/*
 * Exercises the title screen, the power refill timer and small scene scripts. Each test builds the
 * scene objects by hand and drives them with simulated keys, clicks, Unity messages and EngineHost
 * time. It then reads back PlayerPrefs, the DBMgr game-info store, UI text and transforms. The
 * power tests share the UIContext held by a ContextHolder, the saved Power value and the
 * PowerLastAddTime tick string. Each power test saves the last refill time before PowerBar enables
 * PowerMono, because catching up happens on enabling. The UI3DModel tests rely on the Camera2D and
 * UIModel pools that ModelPools fills.
 */
using System;
using CustomET;
using PathologicalGames;
using Slash.Unity.DataBind.Core.Presentation;
using SolbeTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title screen, power refill and the small scene scripts.
/// </summary>
public class SmallScriptTests : GameTest
{
    [Fact]
    public void AnyKeyShowsTheButtonsAndNewOrLoadGameSavesWhereTheDataComesFrom()
    {
        SceneManager.RegisterScene("SmallTitle", () => { });
        SceneManager.RegisterScene("SmallLevel", () => new GameObject("LevelMarker"));
        GameObject canvas = new GameObject("TitleCanvas");
        GameObject container = Child(canvas, "buttonContainer");
        // Hidden until a key is pressed; two frames with no key leave it hidden.
        container.SetActive(false);
        ButtonContainer buttons = container.AddComponent<ButtonContainer>();
        Button newGame = Child(container, "NewGame").AddComponent<Button>();
        newGame.onClick.AddListener(buttons.OnNewGame);
        Button loadGame = Child(container, "LoadGame").AddComponent<Button>();
        loadGame.onClick.AddListener(buttons.OnLoadGame);
        GameObject text = Child(canvas, "pressAnyKey");
        text.AddComponent<PressAnyKey>();

        EngineHost.Frames(2);
        Assert.False(container.activeSelf);
        // Any key shows the buttons and hides the prompt.
        Input.PressKey(KeyCode.Space);
        EngineHost.Frame();
        Assert.True(container.activeSelf);
        Assert.False(text.activeSelf);

        // Load stores DataFromSave 1 and new game stores 0. After both clicks the active scene has
        // build index 1 and the title canvas is gone.
        EventSystem.Click(loadGame.gameObject);
        Assert.Equal(1, PlayerPrefs.GetInt("DataFromSave"));
        EventSystem.Click(newGame.gameObject);
        Assert.Equal(0, PlayerPrefs.GetInt("DataFromSave"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(GameObject.Find("TitleCanvas"));
    }

    [Fact]
    public void PowerRefillCatchesUpCountsDownToFullAndPSpendsTen()
    {
        UIContext ui = UiContext();
        ui.Power = 25;
        SaveLastAddTime(TimeSpan.FromSeconds(23 * 60 + 30));
        Text remain = PowerBar();

        // 23.5 minutes: four periods refilled, 1.5 of the fifth period's 5 minutes left.
        Assert.Equal("29", Saved("Power"));
        // 23.5 minutes is 1410 s. Four 300 s periods use 1200 s, so 210 s of the fifth have passed
        // and 90 s, shown as 01:30, remain. The last add time moves only to 210 s ago, keeping
        // that partial period.
        Assert.Equal("01:30", remain.text);
        AssertNear(DateTime.Now.AddSeconds(-210), LastAddTime());
        EngineHost.RunSeconds(1f);
        Assert.Equal("01:29", remain.text);
        // When the period ends the power reaches the limit of 30 and the countdown text is
        // cleared.
        EngineHost.RunSeconds(90f);
        Assert.Equal("30", Saved("Power"));
        Assert.Equal(string.Empty, remain.text);

        // A press and release of P spends 10.
        Input.PressKey(KeyCode.P);
        EngineHost.Frame();
        Input.ReleaseKey(KeyCode.P);
        EngineHost.Frame();
        Assert.Equal("20", Saved("Power"));
    }

    [Fact]
    public void PowerRefillStopsAtTheLimitAndAFullBarKeepsTheClockAtNow()
    {
        UIContext ui = UiContext();
        // 23 minutes earns 4, but 28 stops at 30. With nothing left to count, the clock is set to
        // now.
        ui.Power = 28;
        SaveLastAddTime(TimeSpan.FromSeconds(23 * 60 + 10));
        Text remain = PowerBar();

        // 23 minutes earn 4, but only the 2 up to the limit are added.
        Assert.Equal("30", Saved("Power"));
        Assert.Equal(30, ui.Power);
        Assert.Equal(string.Empty, remain.text);
        AssertNear(DateTime.Now, LastAddTime());

        // Already full: nothing is added and the time spent full is dropped.
        remain.gameObject.SetActive(false);
        // Turned off while the time is saved, so enabling again repeats the catch-up with 40
        // minutes on a full bar.
        SaveLastAddTime(TimeSpan.FromMinutes(40));
        remain.gameObject.SetActive(true);
        Assert.Equal("30", Saved("Power"));
        Assert.Equal(string.Empty, remain.text);
        AssertNear(DateTime.Now, LastAddTime());
    }

    [Fact]
    public void PowerCountdownAddsOneAndStartsTheNextPeriodBelowTheLimit()
    {
        UIContext ui = UiContext();
        ui.Power = 28;
        SaveLastAddTime(TimeSpan.Zero);
        Text remain = PowerBar();
        // With no time elapsed a full period, 05:00, remains. At 300 s one point is added, and 1 s
        // into the next period reads 04:59.
        Assert.Equal("05:00", remain.text);
        EngineHost.RunSeconds(301f);
        Assert.Equal("29", Saved("Power"));
        Assert.Equal("04:59", remain.text);
        // The second period reaches 30 and the countdown stops.
        EngineHost.RunSeconds(300f);
        Assert.Equal("30", Saved("Power"));
        Assert.Equal(string.Empty, remain.text);
    }

    [Fact]
    public void MinimapButtonsZoomTheTaggedCamera()
    {
        GameObject cameraObject = new GameObject("MinimapCamera");
        cameraObject.tag = "Minimap";
        Camera camera = cameraObject.AddComponent<Camera>();
        // In subtracts 1 and out adds 1: 10 becomes 9, then 11. The Minimap tag is how the camera
        // is found, and the frame lets Minimap find it.
        camera.orthographicSize = 10f;
        Minimap minimap = new GameObject("Minimap").AddComponent<Minimap>();
        Button zoomIn = Child(minimap.gameObject, "ZoomIn").AddComponent<Button>();
        zoomIn.onClick.AddListener(minimap.OnZoomInClick);
        Button zoomOut = Child(minimap.gameObject, "ZoomOut").AddComponent<Button>();
        zoomOut.onClick.AddListener(minimap.OnZoomOutClick);
        EngineHost.Frame();

        EventSystem.Click(zoomIn.gameObject);
        Assert.Equal(9f, camera.orthographicSize);
        EventSystem.Click(zoomOut.gameObject);
        EventSystem.Click(zoomOut.gameObject);
        Assert.Equal(11f, camera.orthographicSize);
    }

    [Fact]
    public void MovieCameraFliesForwardAndStopsAtZMinus20()
    {
        GameObject cameraObject = new GameObject("MovieCamera");
        // Moving 10 units a second from z -60 reaches -50 after 1 s. It stops at -20, overshooting
        // by at most one frame's step, and y stays 5.
        cameraObject.transform.position = new Vector3(0, 5, -60);
        cameraObject.AddComponent<MovieCamera>();

        EngineHost.RunSeconds(1f);
        Assert.Equal(-50f, cameraObject.transform.position.z, 0.5f);
        EngineHost.RunSeconds(10f);
        Assert.InRange(cameraObject.transform.position.z, -20f, -20f + 10f * EngineHost.FrameStep + 0.01f);
        Assert.Equal(5f, cameraObject.transform.position.y, 0.01f);
    }

    [Fact]
    public void RotateSpinsAboutYAtOneHundredDegreesASecond()
    {
        GameObject spinner = new GameObject("Coin");
        // 0.9 s at 100 degrees a second turns y from 10 to 100, leaving x and z as set.
        spinner.transform.eulerAngles = new Vector3(20, 10, 0);
        spinner.AddComponent<Rotate>();

        EngineHost.RunSeconds(0.9f);
        Vector3 angles = spinner.transform.eulerAngles;
        Assert.Equal(100f, angles.y, 1.5f);
        Assert.Equal(20f, angles.x, 0.1f);
        Assert.Equal(0f, angles.z, 0.1f);
    }

    [Fact]
    public void UpDownBobsToMinusSixAndBackUntilDisabled()
    {
        GameObject bob = new GameObject("Bob");
        // Inactive while the start position is set, so UpDownMono wakes with x 3 already in place.
        bob.SetActive(false);
        bob.transform.localPosition = new Vector3(3, 0, 0);
        bob.AddComponent<UpDownMono>();
        bob.SetActive(true);

        // It moves at 3 a second: -3 after 1 s, -6 after 2 s, and back to 0 after 4 s. Only y
        // changes.
        EngineHost.RunSeconds(1f);
        Assert.Equal(-3f, bob.transform.localPosition.y, 0.3f);
        EngineHost.RunSeconds(1f);
        Assert.Equal(-6f, bob.transform.localPosition.y, 0.3f);
        EngineHost.RunSeconds(2f);
        Assert.Equal(0f, bob.transform.localPosition.y, 0.3f);
        Assert.Equal(3f, bob.transform.localPosition.x);

        EngineHost.RunSeconds(1f);
        // Disabling freezes y where it is.
        bob.SetActive(false);
        float stopped = bob.transform.localPosition.y;
        EngineHost.RunSeconds(1f);
        Assert.Equal(stopped, bob.transform.localPosition.y);

        // Re-enabled, it bobs over the whole range again.
        bob.SetActive(true);
        EngineHost.RunSeconds(4f);
        Assert.Equal(0f, bob.transform.localPosition.y, 0.3f);
    }

    [Fact]
    public void HoveringAnNpcShowsTheTalkCursorAndLeavingRestoresIt()
    {
        CursorManager cursors = new GameObject("CursorManager").AddComponent<CursorManager>();
        cursors.normalCursor = new Texture2D();
        cursors.npcTalkCursor = new Texture2D();
        GameObject npc = new GameObject("NPC");
        npc.AddComponent<BoxCollider>();
        npc.AddComponent<NPC>();

        // Mouse messages are sent by hand. The collider is present, as Unity's OnMouse events need
        // one.
        npc.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
        Assert.Same(cursors.npcTalkCursor, cursors.current);
        npc.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
        Assert.Same(cursors.normalCursor, cursors.current);
    }

    [Fact]
    public void ExpBarSetsItsSliderAndHudTextParentIsReachable()
    {
        GameObject bar = new GameObject("ExpBar");
        UISlider slider = bar.AddComponent<UISlider>();
        bar.AddComponent<ExpBar>();
        HUDTextParent hud = new GameObject("HUDTextParent").AddComponent<HUDTextParent>();

        // ExpBar and HUDTextParent set their static _instance on waking. SetValue writes the value
        // straight to the slider.
        ExpBar._instance.SetValue(0.4f);
        Assert.Equal(0.4f, slider.value);
        Assert.Same(hud, HUDTextParent._instance);
    }

    [Fact]
    public void ReporterGuiDrawsTheCollectedLogEachFrame()
    {
        GameObject viewer = new GameObject("Reporter");
        viewer.AddComponent<Reporter>();
        viewer.AddComponent<ReporterGUI>();

        // Reporter collects the log in order, and ReporterGUI draws each entry prefixed with its
        // type within a frame.
        Debug.Log("hello");
        Debug.LogWarning("careful");
        EngineHost.Frame();
        Assert.Equal(new[] { "Log: hello", "Warning: careful" }, GUI.Drawn);
    }

    [Fact]
    public void GameAboutShowsTheTongQuWinPanel()
    {
        GameObject about = new GameObject("GameAbout");
        GameObject panel = Child(about, "Win/Panel");
        GameObject tongQu = Child(about, "Win/PanelTongQu");
        tongQu.SetActive(false);
        // Nothing changes until the first frame runs; then Win/Panel is hidden and PanelTongQu
        // shown.
        about.AddComponent<GameAboutControl>();

        Assert.True(panel.activeSelf);
        EngineHost.Frame();
        Assert.False(panel.activeSelf);
        Assert.True(tongQu.activeSelf);
    }

    [Fact]
    public void MultiKeyDictionaryMakesInnerDictionariesOnReadOnly()
    {
        MultiKeyDictionary<int, string, int> dict = new MultiKeyDictionary<int, string, int>();
        // Reading dict[1] creates its inner dictionary. ContainsKey never creates one, but reading
        // dict[3] does, so Count is 2, for keys 1 and 3.
        dict[1]["a"] = 5;
        Assert.Equal(5, dict[1]["a"]);
        Assert.True(dict.ContainsKey(1, "a"));
        Assert.False(dict.ContainsKey(1, "b"));
        Assert.False(dict.ContainsKey(2, "a"));
        Assert.False(dict.ContainsKey(2));
        Assert.Empty(dict[3]);
        Assert.Equal(2, dict.Count);
    }

    [Fact]
    public void TextQualityWrapsTextInItsQualityColourAndOutOfRangeIsWhite()
    {
        Assert.Equal("<color=#ffffff>Cap</color>", TextQuality.SetTextColor("Cap", QualityType.Type_Null));
        Assert.Equal("<color=#19ec2d>Cap</color>", TextQuality.SetTextColor("Cap", QualityType.Type_Green));
        Assert.Equal("<color=#00b4ff>Cap</color>", TextQuality.SetTextColor("Cap", QualityType.Type_Blue));
        Assert.Equal("<color=#ff00f0>Cap</color>", TextQuality.SetTextColor("Cap", QualityType.Type_Purple));
        Assert.Equal("<color=#ffd800>Cap</color>", TextQuality.SetTextColor("Cap", QualityType.Type_Golden));
        // Values outside the five qualities, above or below, fall back to this white tag.
        Assert.Equal("<color=#FFffff>Cap</color>", TextQuality.SetTextColor("Cap", (QualityType)5));
        Assert.Equal("<color=#FFffff>Cap</color>", TextQuality.SetTextColor("Cap", (QualityType)(-1)));
    }

    [Fact]
    public void UI3DModelRendersThePooledModelIntoItsRawImageAndReleasesItOnDisable()
    {
        SpawnPool models = ModelPools("Role1");
        UI3DModel ui3d = new GameObject("RoleView").AddComponent<UI3DModel>();
        RawImage image = ui3d.GetComponent<RawImage>();
        ui3d.rectTransform.sizeDelta = new Vector2(128, 256);
        ui3d.modelName = "Role1";
        // The image stays off until the model is built after a short delay, which 0.2 s covers.
        Assert.False(image.enabled);
        EngineHost.RunSeconds(0.2f);

        RenderTexture texture = Assert.IsType<RenderTexture>(image.texture);
        Assert.True(image.enabled);
        // The render texture takes the RectTransform's 128 by 256 size.
        Assert.Equal(128, texture.width);
        Assert.Equal(256, texture.height);
        // The camera, named after the object plus To2DCamera, comes from the Camera2D pool. The
        // pooled model is its child, with Body on the Effectfor2D layer.
        Transform cameraTran = GameObject.Find("RoleViewTo2DCamera").transform;
        Assert.Same(texture, cameraTran.GetComponent<Camera>().targetTexture);
        Transform model = cameraTran.GetChild(0);
        Assert.True(models.IsSpawned(model));
        Assert.Equal(LayerMask.NameToLayer("Effectfor2D"), model.Find("Body").gameObject.layer);

        // Disabling hides the image and returns both the model and the camera to their pools.
        ui3d.gameObject.SetActive(false);
        Assert.False(image.enabled);
        Assert.False(models.IsSpawned(model));
        Assert.False(PoolManager.Pools["Camera2D"].IsSpawned(cameraTran));
    }

    [Fact]
    public void UI3DModelSwapsModelsOnANewNameAndHidesTheImageForNone()
    {
        SpawnPool models = ModelPools("Role1", "Role2");
        UI3DModel ui3d = new GameObject("RoleView").AddComponent<UI3DModel>();
        RawImage image = ui3d.GetComponent<RawImage>();
        ui3d.modelName = "Role1";
        EngineHost.RunSeconds(0.2f);
        Transform first = GameObject.Find("RoleViewTo2DCamera").transform.GetChild(0);

        // Set twice within the delay: only the last name is built.
        ui3d.modelName = "Role1";
        // A new name despawns the old model at once. After the delay only Role2 is built, as the
        // camera's single child, and the image shows its texture.
        ui3d.modelName = "Role2";
        Assert.False(models.IsSpawned(first));
        EngineHost.RunSeconds(0.2f);
        Transform cameraTran = GameObject.Find("RoleViewTo2DCamera").transform;
        Assert.Equal(1, cameraTran.childCount);
        Assert.StartsWith("Role2", cameraTran.GetChild(0).name);
        Assert.Same(cameraTran.GetComponent<Camera>().targetTexture, image.texture);
        Assert.True(image.enabled);

        // An empty name hides the image and removes the camera.
        ui3d.modelName = "";
        EngineHost.RunSeconds(0.2f);
        Assert.False(image.enabled);
        Assert.Null(GameObject.Find("RoleViewTo2DCamera"));
    }

    [Fact]
    public void TestScriptEndsTheGuideOnAAndTmpScriptShowsTheDataSourceAcrossScenes()
    {
        GameObject canvas = new GameObject("Canvas");
        // The button paths and guide panels the guide and test scripts look up under Canvas.
        Child(canvas, "MainUI/Main/RightPanel/btngo");
        Child(canvas, "SelectLevelUI/SelectLevel/RightPanel/Bottom/ToGo");
        GuideUi<GuideRoleLevelUpUI>(canvas, "Guide/RoleUI");
        GuideUi<GuidePartnerUI>(canvas, "Guide/PartnerUI");
        GuideUi<GuideNewRoleUI>(canvas, "Guide/NewRoleUI");
        Child(canvas, "Guide").AddComponent<GuideControl>();
        new GameObject("Test").AddComponent<TestScript>();
        // TmpScript draws the data source flag, with a label size of 20 in red.
        PayControlJsonData.useDefault = true;
        new GameObject("Tmp").AddComponent<TmpScript>();

        EngineHost.Frame();
        Assert.False(GuideControl.Instance.IsGuideOver);
        Assert.Equal(new[] { "IsUseDefaultData:True" }, GUI.Drawn);
        Assert.Equal(20, GUI.skin.label.fontSize);
        Assert.Equal(new Color(1, 0, 0, 1), GUI.skin.label.normal.textColor);

        // Pressing A alone leaves the guide running; it is over only after the frame in which A is
        // released.
        Input.PressKey(KeyCode.A);
        EngineHost.Frame();
        Assert.False(GuideControl.Instance.IsGuideOver);
        Input.ReleaseKey(KeyCode.A);
        EngineHost.Frame();
        Assert.True(GuideControl.Instance.IsGuideOver);

        // After loading SmallEmpty the Test object is gone, but TmpScript still draws the flag.
        SceneManager.LoadScene("SmallEmpty");
        EngineHost.Frame();
        Assert.Null(GameObject.Find("Test"));
        Assert.Equal(new[] { "IsUseDefaultData:True" }, GUI.Drawn);
    }

    /// <summary>The Camera2D pool with its render camera and the UIModel pool with the named models.</summary>
    private static SpawnPool ModelPools(params string[] modelNames)
    {
        // Inactive templates, so pooled copies wake only when spawned.
        GameObject cameraPrefab = new GameObject("Camera2D");
        cameraPrefab.SetActive(false);
        cameraPrefab.AddComponent<Camera>();
        PoolManager.Pools.Create("Camera2D").prefabs["Camera2D"] = cameraPrefab.transform;
        SpawnPool models = PoolManager.Pools.Create("UIModel");
        foreach (string modelName in modelNames)
        {
            GameObject modelPrefab = new GameObject(modelName);
            modelPrefab.SetActive(false);
            Child(modelPrefab, "Body");
            models.prefabs[modelName] = modelPrefab.transform;
        }
        return models;
    }

    private static void GuideUi<T>(GameObject canvas, string path) where T : Component
    {
        GameObject panel = Child(canvas, path);
        // Hidden, as the guide panels start.
        panel.SetActive(false);
        panel.AddComponent<T>();
    }

    private static UIContext UiContext()
    {
        UIContext ui = new UIContext();
        // The UIManager's ContextHolder provides the context whose Power the bar reads and
        // updates.
        new GameObject("UIManager").AddComponent<ContextHolder>().Context = ui;
        return ui;
    }

    /// <summary>The power bar's countdown text with PowerMono, enabled the way a scene enables it.</summary>
    private static Text PowerBar()
    {
        GameObject bar = new GameObject("PowerBar");
        // The bar stays off until TimeRemain is wired, so PowerMono's catch-up on enabling can
        // write the countdown.
        bar.SetActive(false);
        bar.AddComponent<PowerMono>().TimeRemain = bar.AddComponent<Text>();
        bar.SetActive(true);
        return bar.GetComponent<Text>();
    }

    private static void SaveLastAddTime(TimeSpan ago)
    {
        // Stored as the tick count of now minus the given span, the same form LastAddTime parses
        // back.
        Singleton<DBMgr>.Instance.SaveGameInfo("PowerLastAddTime", DateTime.Now.Subtract(ago).Ticks.ToString());
    }

    private static DateTime LastAddTime()
    {
        return new DateTime(long.Parse(Saved("PowerLastAddTime")));
    }

    private static string Saved(string key)
    {
        return Singleton<DBMgr>.Instance.GetGameInfo(key);
    }

    private static void AssertNear(DateTime expected, DateTime actual)
    {
        // Five seconds either way absorbs the wall-clock time the test itself takes.
        Assert.InRange((actual - expected).TotalSeconds, -5, 5);
    }
}
