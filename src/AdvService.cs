using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The game's access to ads: interstitials while the player has not bought them off, and rewarded
/// videos.
/// </summary>
public class AdvService
{
    const string interstitialZone = "video";
    const string rewardedVideoZone = "rewardedVideo";

    static AdvService instance;
    public static AdvService Instance {
        get {
            if (instance == null) {
                instance = new AdvService();
            }
            return instance;
        }
    }

    public bool IsRewardedVideoAvailable {
        get { return Advertisement.IsReady(rewardedVideoZone); }
    }

    public void CacheAdvertisment() {
        Advertisement.allowPrecache = true;
    }

    public void ShowAds() {
        // Read here, not at start: the no-ads purchase turns it off at any time.
        if (User.Player.Settings.Advertisement && Advertisement.IsReady(interstitialZone)) {
            Advertisement.Show(interstitialZone);
        }
    }

    public void ShowRewardedVideo(Action<bool> callback) {
        var options = new ShowOptions();
        options.resultCallback = (result) => {
            if (callback != null)
                callback(result == ShowResult.Finished);
        };
        Advertisement.Show(rewardedVideoZone, options);
    }
}
