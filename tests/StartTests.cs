/*
 * Loading the "Loading" scene creates the pay manager, which calls the device's init once and is
 * marked as called back at once. Only on the next frame does it set appid and request quit, with
 * the scene unchanged.
 */
using System.Collections.Generic;
using SolbeTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SignatureCheckRefusesTheDeviceAndQuitsDuringTheFirstLoadingScreenWithoutAnyPay()
    {
        LoadingScene.Register();
        SceneManager.LoadScene("Loading");
        PayBuildPayManage manage = GameObject.Find("PayManage").GetComponent<PayBuildPayManage>();
        Assert.Equal(new List<string> { "init" }, AndroidDevice.Calls);
        Assert.True(manage.isInitCallBacked);
        Assert.False(Application.IsQuitRequested);

        // Quit comes one frame later, and init is still the only device call.
        EngineHost.Frame();
        Assert.Equal("300000000001", manage.appid);
        Assert.True(Application.IsQuitRequested);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.Equal(new List<string> { "init" }, AndroidDevice.Calls);
    }
}
