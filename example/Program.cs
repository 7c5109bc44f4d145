using System;
using CustomET;
using SolbeTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game as Unity would: loads the first scene (Loading) and runs the frame loop until
/// the loading screen has handed over to the UI scene, printing what the screen shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        PayBuildPayManage.exchangeServer = "127.0.0.1:8090";
        LoadingScene.Register();
        SceneManager.LoadScene("Loading");
        Transform canvas = GameObject.Find("CanvasLoading").transform;
        GameObject logo = canvas.Find("Image").gameObject;
        Text progress = canvas.Find("LoadingPanel/PanelNormal/Slider/Text").GetComponent<Text>();
        string shown = null;
        for (int frame = 0; frame < 5000 && !Application.IsQuitRequested; frame++)
        {
            EngineHost.Frame();
            string scene = SceneManager.GetActiveScene().name;
            int percent = progress.text == "" ? 0 : int.Parse(progress.text.TrimEnd('%'));
            string now = "scene " + scene + (logo.activeInHierarchy ? ", logo shown" : "")
                + (canvas.Find("MoviePlayer").gameObject.activeInHierarchy ? ", intro playing" : "")
                + (percent > 0 && scene == "Loading" ? ", loading " + percent / 10 * 10 + "%" : "");
            if (scene == "UI")
            {
                now += ", page " + MonoSingletonBase<ContextMgr>.Instance.UI.Page;
            }
            if (now != shown)
            {
                Console.WriteLine("[{0,6:F2}s] {1}", Time.time, now);
                shown = now;
            }
            if (scene == "UI")
            {
                return;
            }
        }
        Console.WriteLine("the loading screen did not hand over to the UI scene");
        Environment.Exit(1);
    }
}
