/*
 * Checks the no-ads purchase. An unpaid purchase leaves ads on and the dialog up. A paid one saves
 * the setting, hides the menu button and returns to the menu, after which opening a briefing shows
 * no ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class NoAdsTests
{
    [Fact]
    public void Unpaid_no_ads_keeps_ads_and_a_paid_one_turns_them_off()
    {
        Support.Start();
        var panel = Support.Find<MainMenuViewController>().botomPanelController;
        panel.OnNoAdsBtn();
        Host.Run(0.2f);
        var noAds = Support.Find<NoAdsViewController>();

        noAds.shopItemController.OnBuyBtnPressed();
        Host.Run(0.2f);
        Assert.Same(noAds, Support.Top);
        Assert.True(User.Player.Settings.Advertisement);
        Assert.True(panel.noAdsBtn.gameObject.activeSelf);

        IAP.MarkPaid("no_ads");
        noAds.shopItemController.OnBuyBtnPressed();
        Host.Run(0.2f);
        Assert.IsType<MainMenuViewController>(Support.Top);
        Assert.False(panel.noAdsBtn.gameObject.activeSelf);
        Assert.NotEmpty(PlayerPrefs.GetString("Settings.Advertisement"));

        // The recorded zones are cleared first, so any zone seen next comes from opening the
        // briefing.
        Advertisement.ClearShown();
        Support.Brief("Level01");
        Assert.Empty(Advertisement.ShownZones);
        Assert.Empty(Host.Errors);
    }
}
