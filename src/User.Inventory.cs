/*
 * Persists per-item consumable counts and selection, and a follower count, in PlayerPrefs.
 * Inventory creates Lives and Followers on first access and caches consumable items by ID. Every
 * count or flag setter writes to prefs only when the value changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsumableItem
{
	public string ID {
		get;
		private set;
	}

	private int count;

	public int Count {
		get {
			return count;
		}
		private set {
			if (count != value) {
				count = value;
				PlayerPrefs.SetInt("User.Player.Inventory.ConsumableItem." + this.ID + ".Count", count);
			}
		}
	}

	private bool selected;
	public bool Selected {
		get {
			return this.selected;
		}
		set {
			if (selected != value) {
				selected = value;
				PlayerPrefs.SetInt("User.Player.Inventory.ConsumableItem." + this.ID + ".Selected", this.selected ? 1 : 0);
			}
		}
	}

	private ConsumableItem() { }

	public static ConsumableItem LoadFromPrefs(string id) {
		// Loading goes through the setters. Because the fields start at 0 and false, a saved value
		// equal to those is not rewritten.
		return new ConsumableItem () {
			ID = id,
			Count = PlayerPrefs.GetInt("User.Player.Inventory.ConsumableItem." + id + ".Count"),
			Selected = PlayerPrefs.GetInt("User.Player.Inventory.ConsumableItem." + id + ".Selected") == 1 ? true : false
		};
	}

	public void Add(int count = 1) {
		this.Count += count;
	}

	public bool Spend(int count = 1) {
		// Spending is all or nothing: with a count of 2, Spend(3) returns false and leaves 2.
		if (this.Count >= count) {
			this.Count -= count;
			return true;
		}
		return false;
	}
}

public class Followers
{
	private int count;

	public int Count {
		get {
			return count;
		}
		private set {
			if (count != value) {
				count = value;
				PlayerPrefs.SetInt("User.Player.Inventory.Followers.Count", count);
			}
		}
	}

	private Followers() { }

	public static Followers LoadFromPrefs() {
		return new Followers () {
			Count = PlayerPrefs.GetInt("User.Player.Inventory.Followers.Count")
		};
	}

	public void Add(int count = 1) {
		this.Count += count;
	}

	public bool Spend(int count = 1) {
		if (this.Count >= count) {
			this.Count -= count;
			return true;
		}
		return false;
	}
}

public class Inventory
{
	private Lives lives;
	public Lives Lives {
		get {
			if (this.lives == null) {
				this.lives = new Lives ();
			}
			return lives;
		}
	}

	private Followers followers;
	public Followers Followers {
		get {
			if(this.followers == null) {
				this.followers = Followers.LoadFromPrefs();
			}
			return followers;
		}
	}

	private Dictionary<string, ConsumableItem> consumableItems = new Dictionary<string, ConsumableItem> ();
	public ConsumableItem GetConsumableItem(string itemID) {
		ConsumableItem item = null;
		// The cache keeps one instance per ID, so every caller shares the same count and
		// selection.
		if (consumableItems.TryGetValue (itemID, out item) == false) {
			item = ConsumableItem.LoadFromPrefs (itemID);
			consumableItems.Add (item.ID, item);
		}
		return item;
	}
}
