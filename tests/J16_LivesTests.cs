using UnityEngine;
using Xunit;

public class J16_LivesTests
{
    [Fact]
    public void No_lives_open_the_lives_screen_which_a_pack_or_a_video_closes()
    {
        Support.Start();
        var lives = User.Player.Inventory.Lives;
        for (int i = 0; i < 10; i++) lives.SpendLife();
        var brief = Support.Brief("Level01");
        brief.OnPlayBtn();
        Host.Run(0.2f);

        var shots = Support.Find<ShotsViewController>();
        Assert.Same(shots, Support.Top);
        Assert.Equal("0", shots.shotsCountText.text);
        Assert.StartsWith("19:", shots.shotsTimerText.text);

        shots.shopItemController.OnBuyBtnPressed();
        Host.Run(0.2f);
        Assert.Equal(10, lives.AvailableLivesCount);
        Assert.Equal(10, PlayerPrefs.GetInt("Player.Wallet.Virtual.Amount"));
        Assert.Same(brief, Support.Top);
        Assert.Equal("10", brief.shotsCountText.text);

        for (int i = 0; i < 10; i++) lives.SpendLife();
        brief.OnPlayBtn();
        Host.Run(0.2f);
        var free = shots.GetComponentInChildren<FreeShotController>();
        free.OnFreeShotBtn();
        Host.Run(0.2f);
        Assert.Equal(1, lives.AvailableLivesCount);
        Assert.Same(brief, Support.Top);
        Assert.False(AudioListener.pause);
        Assert.True(free.availableView.activeSelf && free.freeShotBtn.enabled);
        Assert.False(free.loadingView.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
