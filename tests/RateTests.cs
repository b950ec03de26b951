/*
 * Checks that the rate dialog, opened from the menu panel, asks for the store rating page exactly
 * once and then returns to the main menu.
 */
using UnityEngine;
using Xunit;

public class RateTests
{
    [Fact]
    public void Rate_opens_the_review_page_and_closes_the_dialog()
    {
        Support.Start();
        Support.Find<MainMenuViewController>().botomPanelController.OnRateMeBtn();
        Host.Run(0.2f);
        Assert.IsType<RateViewController>(Support.Top);

        Support.Find<RateViewController>().OnRateBtn();
        Host.Run(0.2f);

        Assert.Equal(1, EtceteraAndroid.ReviewPageRequestCount);
        Assert.IsType<MainMenuViewController>(Support.Top);
    }
}
