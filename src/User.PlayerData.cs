/*
 * Player creates its scenario, inventory, wallet and settings on first access and keeps them for
 * later calls.
 */
using UnityEngine;

public class Player
{
	public const string gameScenarionConfigAssetName = "GameScenario";

	private GameScenario gameScenario;
	public GameScenario GameScenario {
		get {
			if (gameScenario == null) {
				GameScenarioConfig config = Resources.Load<GameScenarioConfig> (gameScenarionConfigAssetName);
				// The scenario gets the follower count at the time of first access; later follower
				// changes are not passed to it here.
				this.gameScenario = new GameScenario (config, this.Inventory.Followers.Count);
			}
			return gameScenario;
		}
	}

	private Inventory inventory;
	public Inventory Inventory {
		get {
			if (inventory == null) {
				inventory = new Inventory ();
			}
			return inventory;
		}
	}

	private Wallet wallet;
	public Wallet Wallet {
		get {
			if (wallet == null) {
				wallet = new Wallet ();
			}
			return wallet;
		}
	}

	private Settings settings;
	public Settings Settings {
		get {
			if (settings == null) {
				// Settings get the first run time known when they are first accessed, so they
				// should be read after GameExperience has started its session.
				settings = Settings.LoadFromPrefs(User.GameExperience.FirstRunTime);
			}
			return settings;
		}
	}
}
