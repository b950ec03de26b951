/*
 * One booster slot bound to a consumable item. Tapping toggles selection when the player owns
 * some; otherwise it opens the purchase dialog. The dialog's result is passed back into
 * SelectItem, so a completed purchase selects the booster and backing out deselects it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterController : MonoBehaviour {

	public ConsumableIconsConfig iconConfig;
    public Image itemIcon;
	public Image selectedImage;
	public GameObject plusView;
	public GameObject countView;
	public Text countText;

	public AudioSource audioSource;

    private ConsumableItem consumableItem;

	private ConsumableViewController consumableController;

	public void Init(ConsumableItem consumableItem, ConsumableViewController consumableController) {
		this.consumableItem = consumableItem;
		this.consumableController = consumableController;
		UpdateState();
	}

    public void OnSelectBtn() {
		audioSource.Play();

		if(consumableItem.Count > 0) {
			SelectItem(!consumableItem.Selected);
		} else {
			consumableController.Init(consumableItem, SelectItem);
		}
	}

    private void UpdateState() {
		// The item ID must be a BallType name, since Enum.Parse throws otherwise.
		BallType ballType = (BallType)System.Enum.Parse(typeof(BallType), consumableItem.ID);
		itemIcon.sprite = iconConfig.GetSpriteByType(ballType);
		countText.text = consumableItem.Count.ToString();

		// Selection counts only while stock remains. For example, Count 0 with Selected true still
		// shows the count, with no highlight and no plus.
		bool isSelected = consumableItem.Count > 0 && consumableItem.Selected;

		countView.SetActive(!isSelected);
		plusView.SetActive(consumableItem.Count == 0 && !consumableItem.Selected);
		selectedImage.enabled = isSelected;
	}

	private void SelectItem(bool flag) {
		consumableItem.Selected = flag;
		UpdateState();
	}
}
