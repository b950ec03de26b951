using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsInit : MonoBehaviour {
	public string iosAppId;
	public string androidAppId;
	public bool testMode;

	private string AppId {
		get {
#if UNITY_IOS
			return iosAppId;
#else
			return androidAppId;
#endif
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
