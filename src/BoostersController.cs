/*
 * Creates one booster slot per requested ball type under this transform, binding each to the
 * player's inventory item named after the type, and destroys them all on Terminate.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostersController : MonoBehaviour {

	public ConsumableViewController consumableController;
    public BoosterController boosterCtrlPrefab;

	private List<BoosterController> boosterControllers = new List<BoosterController>();

	public void Init(List<Ball> boosters, Player player) {
		List<BallType> ballTypes = new List<BallType>();
		foreach (var item in boosters) {
			ballTypes.Add(item.ballType);
		}
		Init(ballTypes, player);
	}

	/// <summary>
	/// Slots are appended rather than replaced, so Terminate must run before another Init or the
	/// rows double up.
	/// </summary>
	public void Init(List<BallType> boosters, Player player) {
		foreach (var booster in boosters) {
			ConsumableItem consumableItem = player.Inventory.GetConsumableItem(booster.ToString());
			BoosterController itemController = Instantiate(boosterCtrlPrefab);
			itemController.transform.SetParent(transform);
			itemController.transform.localScale = Vector3.one;
			itemController.Init(consumableItem, consumableController);
			boosterControllers.Add(itemController);
		}
	}

	public void Terminate() {
		foreach (var booster in boosterControllers) {
			Destroy(booster.gameObject);
		}
		boosterControllers = new List<BoosterController>();
	}
}
