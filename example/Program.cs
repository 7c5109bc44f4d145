using System;
using SolbeTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game as Unity would: loads the first scene (Loading) and runs the frame loop until
/// the game quits, printing what the screen shows and what the device was asked. The SDK init's
/// signature check refuses this stand-in device, so the game quits during the first loading screen.
/// </summary>
public static class Program
{
    public static void Main()
    {
        PayBuildPayManage.exchangeServer = "127.0.0.1:8090";
        LoadingScene.Register();
        SceneManager.LoadScene("Loading");
        Console.WriteLine("[{0,6:F2}s] scene Loading built, the SDK init reached the device: {1}", Time.time, string.Join(", ", AndroidDevice.Calls));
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
            if (now != shown)
            {
                Console.WriteLine("[{0,6:F2}s] {1}", Time.time, now);
                shown = now;
            }
        }
        if (!Application.IsQuitRequested)
        {
            Console.WriteLine("the game did not quit");
            Environment.Exit(1);
        }
        Console.WriteLine("[{0,6:F2}s] the game quit: the signature check refused this device (device calls: {1})", Time.time, string.Join(", ", AndroidDevice.Calls));
    }
}
