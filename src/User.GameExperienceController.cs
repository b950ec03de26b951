using UnityEngine;
using UnityEngine.EventSystems;

public class GameExperienceController : MonoBehaviour
{
	void Awake() {
		User.GameExperience.StartSession ();
	}

	/// <summary>
	/// Each focus loss closes a session and each focus gain starts one. Together with Awake, this
	/// can start two sessions at launch.
	/// </summary>
	void OnApplicationFocus(bool focusStatus) {
		if (focusStatus) {
			User.GameExperience.StartSession ();
		} else {
			User.GameExperience.CloseSession ();
		}
	}
}
