using UnityEngine;
using UnityEngine.EventSystems;

public class GameExperienceController : MonoBehaviour
{
	private bool inSession;

	void Awake() {
		User.GameExperience.StartSession ();
		inSession = true;
	}

	/// <summary>
	/// Each focus loss closes a session and each focus gain starts one, unless Awake has just
	/// started it at launch.
	/// </summary>
	void OnApplicationFocus(bool focusStatus) {
		if (focusStatus) {
			if (!inSession) {
				User.GameExperience.StartSession ();
			}
		} else {
			User.GameExperience.CloseSession ();
		}
		inSession = focusStatus;
	}
}
