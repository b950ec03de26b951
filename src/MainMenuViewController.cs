/*
 * Hub screen listing levels and episodes. On each appearance it initialises the level lists,
 * wallet and bottom panel from the player's scenario, subscribes to scenario and selection events,
 * updates the scenario from the follower count and refreshes the counters. On disappearing it
 * removes the same subscriptions and terminates the child controllers. Selecting a level opens its
 * description screen. After appearing, it opens the episode-available or episode-opened dialog
 * when the scenario reports one. Back opens the quit dialog rather than popping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuViewController: UIViewController
{
    public Text postsCountText;
    public Text followersCountText;

    public LevelTableController levelTableController;
    public LevelListController levelListController;
    public TimeLevelListController timeLevelListController;
    public WalletController walletController;
    public BottomPanelController botomPanelController;
    public LevelDescriptionViewController levelDescriptionController;

    public UIViewController quitDialog;

    public BonusDescriptionViewController bonusViewController;
    public EpisodeAvailableViewController episodeAvailableController;
    public EpisodeOpenedViewController episodeOpenedController;

    /// <summary>
    /// Cached in ViewWillAppear so ViewWillDisappear unsubscribes from the same instance it
    /// subscribed to.
    /// </summary>
    GameScenario gameScenario;
    /// <summary>
    /// Holds the first available episode found. Because it is only filled while null, the automatic
    /// available-episode dialog opens at most once for this controller.
    /// </summary>
    Episode availableEpisode;

    public override void ViewWillAppear()
    {
        gameScenario = User.Player.GameScenario;

        levelTableController.Init(User.Player.GameScenario);
        levelListController.Init(User.Player.GameScenario);
        timeLevelListController.Init(User.Player.GameScenario);
        walletController.Init(User.Player);
        botomPanelController.Init(User.Player, navigationController);

        // The handlers are attached before the scenario update, so level and episode changes
        // raised by that update refresh the UI.
        gameScenario.levelStateUpdated += UpdateValues;
        gameScenario.episodeStateUpdated += EpisodeStateUpdatedHandler;
        gameScenario.Update(User.Player.Inventory.Followers.Count);
        // Counters are refreshed directly as well, in case the update raises no event.
        UpdateValues(gameScenario);

        levelTableController.onLevelSelected += OnLevelSelected;
        levelTableController.onEpisodeSelected += OpenEpisodeAvailableDialog;
        levelListController.onLevelSelected += OnLevelSelected;
        timeLevelListController.onLevelSelected += OnLevelSelected;
        
        base.ViewWillAppear();
    }

    public override void ViewDidAppear()
    {
        base.ViewDidAppear();
        // Episode dialogs are checked after the base appear, on every return to the menu.
        CheckEpisodeState();
    }

    public override void ViewWillDisappear()
    {
        gameScenario.episodeStateUpdated -= EpisodeStateUpdatedHandler;
        gameScenario.levelStateUpdated -= UpdateValues;

        levelTableController.onEpisodeSelected -= OpenEpisodeAvailableDialog;
        levelTableController.onLevelSelected -= OnLevelSelected;
        levelListController.onLevelSelected -= OnLevelSelected;
        timeLevelListController.onLevelSelected -= OnLevelSelected;

        levelTableController.Terminate();
        levelListController.Terminate();
        timeLevelListController.Terminate();
        walletController.Terminate();
        botomPanelController.Terminate();
        base.ViewWillDisappear();
    }

    public override void ViewDidDisappear()
    {
        base.ViewDidDisappear();
    }

    public override void Back()
    {
        navigationController.Push(quitDialog);
    }

    public void OnHelpBtn()
    {
        bonusViewController.Init(User.Player.GameScenario);
    }

    void OnLevelSelected(Level level)
    {
        levelDescriptionController.InitWithLevel(level);
    }

    void CheckEpisodeState()
    {
        if (availableEpisode == null)
        {
            availableEpisode = gameScenario.AvailableEpisode;
            if (availableEpisode != null)
            {
                OpenEpisodeAvailableDialog(availableEpisode);
            }
        }

        // The opened-episode check runs on every call, independent of the available-episode check
        // above.
        var openedEpisode = gameScenario.OpenedEpisode;

        if (openedEpisode != null)
        {
            OpenEpisodeOpenedDialog(openedEpisode);
        }
    }

    void EpisodeStateUpdatedHandler(GameScenario gameScenario, Episode episode)
    {
        // Only Opened and Available states are logged, with the episode ID in the event name, for
        // example Episode3_Unlocked; other states only refresh the UI.
        if(episode.State == EpisodeState.Opened)
        {
            Dictionary<string, string> eventArgs = new Dictionary<string, string>();
            eventArgs.Add("Followers", User.Player.Inventory.Followers.Count.ToString());
            Analytics.LogEvent("Episode" + episode.Config.episodeID + "_Unlocked", eventArgs, false);
        }
        else if(episode.State == EpisodeState.Available)
        {
            Dictionary<string, string> eventArgs = new Dictionary<string, string>();
            eventArgs.Add("Followers", User.Player.Inventory.Followers.Count.ToString());
            Analytics.LogEvent("Episode" + episode.Config.episodeID + "_Available", eventArgs, false);
        }

        UpdateValues(gameScenario, episode);
    }

    /// <summary>
    /// Also subscribed to levelStateUpdated, so its parameters must match that event. The bonus
    /// view is told only when a level is passed.
    /// </summary>
    void UpdateValues(GameScenario gameScenario, Episode episode = null, Level level = null)
    {
        postsCountText.text = gameScenario.CompletedScenarioLevelsCount.ToString();
        followersCountText.text = User.Player.Inventory.Followers.Count.ToString();

        levelListController.UpdateValues();
        levelTableController.UpdateValues();
        timeLevelListController.UpdateValues();

        if(level != null)
        {
            bonusViewController.InitWithNewLevel(level, gameScenario);
        }
    }

    void OpenEpisodeAvailableDialog(Episode episode)
    {
        // The callback tests the episode captured here, not its argument; once that episode is
        // Opened, the recheck shows the opened dialog.
        episodeAvailableController.Init(episode, gameScenario, (e) => {

            if(episode.State == EpisodeState.Opened)
            {
                CheckEpisodeState();
            }
        });
    }

    void OpenEpisodeOpenedDialog(Episode episode)
    {
        episodeOpenedController.InitWithEpisode(episode);
    }
}
