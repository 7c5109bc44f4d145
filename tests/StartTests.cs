using SolbeTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LoadingScreenHandsOverToTheUiSceneOnMainUi()
    {
        LoadingScene.Register();
        SceneManager.LoadScene("Loading");
        Text progress = GameObject.Find("CanvasLoading").transform.Find("LoadingPanel/PanelNormal/Slider/Text").GetComponent<Text>();
        EngineHost.RunSeconds(12f);
        Assert.Equal("100%", progress.text);
        Assert.Equal("UI", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("CanvasLoading"));
        Assert.Equal("MainUI", MonoSingletonBase<ContextMgr>.Instance.UI.Page);
    }
}
