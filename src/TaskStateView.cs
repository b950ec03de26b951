/*
 * Shows one task badge: the icon is set once, then either a checkmark or the remaining count is
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskStateView : MonoBehaviour
{
	public Image iconImage;
	public Text countText;
	public Image checkmark;

	public void Setup(Sprite icon)
	{
		this.iconImage.sprite = icon;
	}

	public void UpdateValues(int countLeft, bool isCompleted)
	{
		this.checkmark.enabled = isCompleted;
		this.countText.enabled = !isCompleted;
		// The text is updated even while it is hidden, so it is already correct if it is shown
		// again.
		this.countText.text = countLeft.ToString();
	}
}
