using System.Collections.Generic;
using Devdog.InventorySystem.UI;
using RenderHeads.Media.AVProVideo;
using Slash.Unity.DataBind.Core.Presentation;
using SolbeTro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the scenes Unity would load, built as plain objects (no art).
/// </summary>
public static class LoadingScene
{
    public static void Register()
    {
        UnityEngine.SceneManagement.SceneManager.RegisterScene("Loading", Build);
        UnityEngine.SceneManagement.SceneManager.RegisterScene("UI", BuildUI);
        UnityEngine.SceneManagement.SceneManager.RegisterScene("RunScene", () => new GameObject("RunScene"));
    }

    public static GameObject Child(GameObject parent, string path)
    {
        GameObject current = parent;
        foreach (string name in path.Split('/'))
        {
            Transform found = current.transform.Find(name);
            if (found == null)
            {
                found = new GameObject(name).transform;
                found.SetParent(current.transform, false);
            }
            current = found.gameObject;
        }
        return current;
    }

    /// <summary>
    /// The Loading scene: the PayManage object, whose Awake starts the SDK init with its signature
    /// check, then the loading screens that wait for that init.
    /// </summary>
    public static void Build()
    {
        new GameObject("PayManage").AddComponent<PayBuildPayManage>();
        BuildScreens();
    }

    /// <summary>
    /// The Loading scene without PayManage (tests build it behind the check): CanvasLoading with
    /// LoadingUIControl, its logo, movie player, the plain panel (LoadingNormal) and the bear race
    /// (LoadingGame).
    /// </summary>
    public static void BuildScreens()
    {
        new GameObject("EventSystem");
        GameObject canvas = new GameObject("CanvasLoading");
        canvas.SetActive(false);
        Child(canvas, "Image").AddComponent<Image>();
        MediaPlayer player = Child(canvas, "MoviePlayer").AddComponent<MediaPlayer>();
        player.gameObject.SetActive(false);
        Child(canvas, "LoadingPanel/SwinGame/ImageBg/ImageLoGo").AddComponent<Image>();
        GameObject normal = Child(canvas, "LoadingPanel/PanelNormal");
        Child(normal, "Image").AddComponent<Image>();
        Child(normal, "Slider").AddComponent<Slider>();
        Child(normal, "Slider/Text").AddComponent<Text>();
        normal.AddComponent<LoadingNormal>();

        GameObject race = Child(canvas, "LoadingPanel/SwinGame");
        LoadingGame game = race.AddComponent<LoadingGame>();
        game.EndTran = Child(race, "End").transform;
        game.EndTran.localPosition = new Vector3(600, 0, 0);
        GameObject camera = Child(race, "PhotoCamera");
        camera.AddComponent<Camera>();
        game.CameraTran = camera.transform;
        camera.AddComponent<CameraRenderUtil>();
        game.HintText = Child(race, "HintText").AddComponent<Text>();
        game.DesText = Child(race, "DesText").AddComponent<Text>();
        game.PercentText = Child(race, "PercentText").AddComponent<Text>();
        game.Photo = Child(race, "Photo").AddComponent<RawImage>();
        game.BearTrans = new List<Transform>();
        game.BtnTrans = new List<Transform>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject bear = Child(race, "Bear" + i);
            bear.AddComponent<BearSwim2DAnim>().anim = new List<UGUISpriteAnimation> { bear.AddComponent<UGUISpriteAnimation>() };
            game.BearTrans.Add(bear.transform);
            game.BtnTrans.Add(Child(race, "Btn" + i).AddComponent<Button>().transform);
        }

        LoadingUIControl control = canvas.AddComponent<LoadingUIControl>();
        control.LoadingGame = game;
        control.mediaPlayer = player;
        canvas.SetActive(true);
    }

    /// <summary>
    /// The UI scene: the UI manager with the UI context, the window manager and the screens' root.
    /// </summary>
    public static void BuildUI()
    {
        GameObject canvas = new GameObject("Canvas");
        WinManager winManager = Child(canvas, "WinManager").AddComponent<WinManager>();
        for (int i = 0; i <= WinManager.WindowType.Type3; i++)
        {
            GameObject window = Child(canvas, "WinManager/Win" + i);
            window.AddComponent<ContextHolder>().Context = new WinContext();
            winManager.Winss.Add(window.AddComponent<UIWindow>());
            window.SetActive(false);
        }
        GameObject manager = new GameObject("UIManager");
        manager.SetActive(false);
        ContextHolder holder = manager.AddComponent<ContextHolder>();
        holder.Context = new UIContext();
        manager.AddComponent<UIManager>().ContextHolder = holder;
        manager.GetComponent<UIManager>().OpenMusic = true;
        manager.SetActive(true);
    }
}
