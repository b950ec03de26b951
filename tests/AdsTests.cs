/*
 * Checks the ad flow end to end: starting the app initializes ads, opening the Level01 briefing
 * shows exactly one ad, and a rewarded video calls back with watched set to true.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
    [Fact]
    public void Ads_start_show_on_the_briefing_while_on_and_rewarded_videos_report_watched()
    {
        Support.Start();
        Assert.True(Advertisement.isInitialized);

        Support.Brief("Level01");
        Assert.Equal(1, Advertisement.ShownCount);

        bool watched = false;
        AdvService.Instance.ShowRewardedVideo(w => watched = w);
        Assert.True(watched);
    }
}
