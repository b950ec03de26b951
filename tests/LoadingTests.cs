/*
 * Checks that the loading overlay covers each store request and that the back key cannot dismiss
 * it. Counting viewWillAppear shows how often the overlay came up. Sampling the navigation history
 * when settings change shows it was still up while the store answered.
 */
using UnityEngine;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void Overlay_is_up_while_the_store_works_and_back_does_not_close_it()
    {
        Support.Start();
        Support.Find<MainMenuViewController>().botomPanelController.OnNoAdsBtn();
        Host.Run(0.2f);
        var noAds = Support.Find<NoAdsViewController>();
        var loading = Support.Find<LoadingViewController>();
        var nav = Support.Find<UINavigationController>();
        int shown = 0;
        loading.viewWillAppear += _ => shown++;
        bool upWhenAnswered = false;
        User.Player.Settings.updated += _ => upWhenAnswered = nav.history.Contains(loading);

        noAds.shopItemController.OnBuyBtnPressed();
        // The store answers within the call, so the overlay has already appeared once and already
        // left the history.
        Assert.Equal(1, shown);
        Assert.DoesNotContain(loading, nav.history);

        IAP.MarkOwned("no_ads");
        noAds.OnRestoreBtn();
        Assert.Equal(2, shown);
        Assert.True(upWhenAnswered);
        Assert.DoesNotContain(loading, nav.history);

        loading.StartLoading();
        Host.Run(0.2f);
        Host.ReleaseKey(KeyCode.Escape);
        Host.Run(0.2f);
        Assert.Same(loading, Support.Top);
        Assert.True(loading.IsVisible);
        loading.FinishLoading();
        Host.Run(0.2f);
        Assert.False(loading.IsVisible);
        Assert.Empty(Host.Errors);
    }
}
