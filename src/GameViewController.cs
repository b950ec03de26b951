/*
 * Runs one level on screen. InitWithLevel spawns a Game from the prefab, resets the score, rating
 * and step displays, then pushes this screen. The appear and disappear callbacks attach and detach
 * the game's events and switch between in-game and menu music, while score and step events keep
 * the display current during play. Running out of steps opens the play-on dialog, and Back opens
 * the quit dialog; both pause or resume the game through callbacks. When the game finishes, an
 * analytics event is logged and, after two seconds, the result screen or the level description is
 * shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameViewController: UIViewController
{
    public Game gamePrefab;
    public SoundManager soundManager;
    public AudioClip inMenuMusic;
    public AudioClip inGameMusic;
    public GameTargetPanelView targetPanelView;
    public Text scoreText;
    public RatingProgressView ratingView;
    public GameObject stepsView;
    public Text stepText;

    public MainMenuViewController mainMenuViewController;
    public LevelResultViewController levelResultViewController;
    public LevelDescriptionViewController levelDescriptionController;
    public QuitGameViewController quitController;
    public PlayOnViewController playOnController;

    Game game;

    Level currentLevel;

    /// <summary>
    /// Gates Back. It is reset for each new level and turned off once the game finishes, so the
    /// quit dialog cannot open during the delay before the next screen.
    /// </summary>
    bool backEnabled = true;
	
    public void InitWithLevel(Level level)
    {
        backEnabled = true;
        currentLevel = level;
        // The game is created and initialised before Push, because the appear callbacks that Push
        // triggers subscribe to its events.
        game = Instantiate(gamePrefab, Vector3.zero, Quaternion.identity);
        game.Init(currentLevel, User.Player);

        ratingView.UpdateValues(0);
        scoreText.text = "0";

        stepText.text = game.StepsText;

        targetPanelView.Setup(game);
        navigationController.Push(this);
    }

    public override void ViewWillAppear()
    {
        // Assets left over from the previous screen are released before the game view becomes
        // visible.
        Resources.UnloadUnusedAssets();

        base.ViewWillAppear();
        soundManager.SwitchMusic(inGameMusic);
    }

    public override void ViewDidAppear()
    {
        stepsView.SetActive(true);

        // Handlers are attached only once the view has fully appeared, so events raised before
        // that do not reach the display.
        game.Progress.onScoreChanged += HandleonScoreChanged;
        game.onStepsFinished += OnStepsFinished;
        game.onGameFinished += OnGameFinished;

        game.Progress.onStepChanged += OnStepChanged;

        base.ViewDidAppear();

    }

    void OnStepChanged()
    {
        stepText.text = game.StepsText;
    }

    void HandleonScoreChanged(GameProgress progress, int score)
    {
        scoreText.text = score.ToString();
        ratingView.UpdateValues(progress.RatingProgress);
        targetPanelView.UpdateValues(progress.Tasks);
    }

    public override void ViewWillDisappear()
    {
        game.onStepsFinished -= OnStepsFinished;
        game.Progress.onScoreChanged -= HandleonScoreChanged;

        base.ViewWillDisappear();
        soundManager.SwitchMusic(inMenuMusic);
    }

    public override void ViewDidDisappear()
    {
        // The game exists only while this screen is shown. After Destroy the field is null until
        // InitWithLevel creates a new one.
        Destroy(game.gameObject);
        stepsView.SetActive(false);
        game = null;

        Resources.UnloadUnusedAssets();

        base.ViewDidDisappear();

    }

    public void OnQuitBtn()
    {
        Back();
    }

    public override void Back()
    {
        if(backEnabled == false)
        {
            return;
        }

        // The game stays paused while the quit dialog is open. Its callback quits on a true answer
        // and then unpauses in either case.
        game.Pause(true);

        quitController.InitWithGame(game, (isQuit) => {
            if(isQuit)
            {
                game.QuitGame();
            }
            game.Pause(false);
        });
    }

    private void OnStepsFinished(Game game)
    {
        // Raised when the step budget runs out. The play-on dialog reports whether the player gave
        // up; the game is unpaused first and then quit if the answer is true.
        playOnController.InitWithGame(game, (isQuit) => {

            game.Pause(false);

            if(isQuit)
            {
                game.QuitGame();
            }

        });
    }

    void OnGameFinished(Game game, LevelResult result)
    {
        Dictionary<string, string> eventArgs = new Dictionary<string, string>();

        // Score is sent in whole hundreds, truncated: a score of 1250 gives 12.5, cast to 12.
        eventArgs.Add("ScoreHundreds", ((int)(result.Score * 0.01f)).ToString());
        eventArgs.Add("Rating", result.Rating.ToString());
        eventArgs.Add("HoursFromFirstSession", User.GameExperience.TimeFromFirstRun.TotalHours.ToString());
        eventArgs.Add("HoursSpentInGame", User.GameExperience.TimeSpent.TotalHours.ToString());
        eventArgs.Add("DaysFromfirstStart", User.GameExperience.TimeFromFirstRun.TotalDays.ToString());
        eventArgs.Add("NumberOfFollowers", User.Player.Inventory.Followers.Count.ToString());

        if (result.IsCompleted)
        {
            Analytics.LogEvent(result.Level.ID + "_Completed", eventArgs, false);

            // The extra first-time event, carrying the attempt count on top of the same
            // parameters, is sent only when the level's win count is exactly 1.
            if(result.Level.Data.Wins == 1)
            {
                eventArgs.Add("Attempts", result.Level.Data.Attempts.ToString());
                Analytics.LogEvent(result.Level.ID + "_FirstTimeCompleted", eventArgs, false);
            }
        }
        else
        {
            eventArgs.Add("WasCompleted", result.Level.IsCompleted.ToString());
            // Adds one entry per task, keyed Task0, Task1 and so on, holding Completed or Failed.
            for (int i = 0; i < result.TasksStates.Count; i++)
            {
                eventArgs.Add("Task" + i, result.TasksStates[i] ? "Completed":"Failed");
            }
            Analytics.LogEvent(result.Level.ID + "_Failed", eventArgs, false);
        }

        this.StartCoroutine(NextScreen(result));
    }

    IEnumerator NextScreen(LevelResult levelResult)
    {
        // Back stays disabled through the delay and afterwards, until InitWithLevel resets it.
        backEnabled = false;
        yield return new WaitForSeconds(2f);

        // A completed level goes to the result screen; a failed one goes back to that level's
        // description.
        if (levelResult.IsCompleted)
        {
            levelResultViewController.InitWithLevelResult(levelResult);
        }
        else
        {
            levelDescriptionController.InitWithLevel(levelResult.Level);
        }
    }
}
