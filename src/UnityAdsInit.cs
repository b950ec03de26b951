using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsInit : MonoBehaviour {
	public string iosAppId;
	public string androidAppId;
	public bool testMode;

	private string AppId {
		get {
			// The Android id is returned on every platform, so iosAppId is never read here.
			return androidAppId;
		}
	}

	void Awake () {
		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize(AppId, testMode);
		} else {
			Debug.Log("Platform not supported");
		}
	}
}
