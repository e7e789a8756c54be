using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
    [Fact]
    public void FirstLaunchShowsPrivacyThenAgreeReachesTheGameWithTenCoins()
    {
        using var run = new GameRun();
        run.Until(() => run.Find("LoadingCanvas/PrivacyDialog(Clone)") != null);
        Assert.Contains("[BFF] LoadingScene", run.Log);
        Assert.True(run.Click("LoadingCanvas/PrivacyDialog(Clone)/Agree"));
        run.Until(() => GameObject.Find("TopTile") != null);
        run.Wait(0.5f);
        Assert.Equal("10", run.Text("TopTile/Coin"));
        Assert.Contains("Downloading 0 M", run.Log);
        Assert.DoesNotContain("Exception", run.Log);
    }
}
