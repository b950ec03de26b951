/*
 * Lets the player watch a rewarded video for a free life; the button and loading views reflect
 * video availability as checked at Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeShotController : MonoBehaviour {
    public Button freeShotBtn;

    public GameObject loadingView;
    public GameObject availableView;

	public void Init() {
		UpdateFreeLifeBtnState();
	}

    public void Terminate() {

	}

	public void OnFreeShotBtn() {
		if(!AdvService.Instance.IsRewardedVideoAvailable)
			return;

		 // Game audio is muted for the video and restored in the finish callback whether or not
		 // the video was shown.
		 AudioListener.pause = true;
		 AdvService.Instance.ShowRewardedVideo(OnRewardedVideoFinished);
	}

	private void OnRewardedVideoFinished(bool videoWasShown) {
		AudioListener.pause = false;

		if(videoWasShown) {
			User.Player.Inventory.Lives.AddLife();
		}
	}

    private void UpdateFreeLifeBtnState() {
        bool isVideoAvailable = AdvService.Instance.IsRewardedVideoAvailable;
		freeShotBtn.enabled = isVideoAvailable;

        loadingView.gameObject.SetActive(!isVideoAvailable);
		availableView.gameObject.SetActive(isVideoAvailable);
    }
}
