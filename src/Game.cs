/*
 * Drives one level: Init loads the background, builds GameProgress and a Combo, fills the cup with
 * prewarm, booster and default balls, and starts a one-second clock for Seconds levels. A touch
 * starts a combo that the UpdateCombo coroutine plays out per frame; each activated item applies
 * its ball's game changes, task updates and score, and when it ends its activated balls are
 * removed and the cup refilled. Once play stops, FinishThisGame raises onStepsFinished or, for a
 * completed level, runs finish bonuses that fire bonus balls and convert leftover steps before
 * QuitGame records the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class Game : MonoBehaviour
{
    public Action<Game> onStepsFinished;
    public Action<Game, LevelResult> onGameFinished;
	public SpriteRenderer backgroundView;
	public InputController inputController;
	public CupController cupController;
	public BallPrefabsConfig ballPrefabs;
	public ScoreVoicesConfig scoreVoiceConfig;
	public GameObject levelCompletedEffect;
	public GameObject levelFailedEffect;
	public GameObject megaPopularEffect;
	public GameObject timeIsOverEffectPrefab;
	public GameObject timeTickEffectPrefab;
    public Level currentLevel;
    public GameProgress Progress {get; private set;}

    public string StepsText 
    {
        get
        {
            // Taps levels show remaining steps; other levels treat Steps as seconds in
            // minutes:seconds form, and minus signs are stripped so a negative count still prints
            // as digits.
            if (currentLevel.Config.type == LevelType.Taps)
            {
                string stepsFormat;
                // The fallback format is used when the term has no translation.
                if (!I2.Loc.LocalizationManager.TryGetTermTranslation("TapsLeft", out stepsFormat))
                    stepsFormat = "Taps: {0}";
                return string.Format(stepsFormat, Progress.Steps);
            }
            else
            {
                // For example, 75 steps gives 01:15.
                TimeSpan t = TimeSpan.FromSeconds(Progress.Steps);

                string finishTime = string.Format("{0}:{1}",
                        t.Minutes.ToString("D2").Replace("-", string.Empty),
                        t.Seconds.ToString("D2").Replace("-", string.Empty));
                
                string secondsFormat;
                if (!I2.Loc.LocalizationManager.TryGetTermTranslation("SecondsLeft", out secondsFormat))
                    secondsFormat = "{0}";
                return string.Format(secondsFormat, finishTime);
            }
        }
    }

    /// <summary>
    /// Set in Init; used for booster inventory and follower awards.
    /// </summary>
    private Player player;
    private Combo combo;
    private bool isPaused;
    /// <summary>
    /// Keeps the mega-popular effect to one showing across repeated finish-bonus passes.
    /// </summary>
    private bool megaPopularity;
    /// <summary>
    /// Set only by QuitGame; blocks touches, further finishing and a second quit.
    /// </summary>
    private bool isGameover;

    public void Pause(bool flag)
    {
        isPaused = flag;
        // A zero time scale also stalls the WaitForSeconds coroutines and makes the Time.deltaTime
        // fed to the combo 0.
        Time.timeScale = isPaused ? 0 : 1;
    }

    public void Init(Level level, Player player)
	{
		backgroundView.sprite = Resources.Load<Sprite>(level.Config.BackgroundPath);
        this.player = player;
        this.currentLevel = level;
        inputController.onBallTouched += OnBallTouched;

        Progress = new GameProgress(currentLevel.Config);

        combo = new Combo();
        combo.onComboItemActivated += OnBallActivated;

        if(currentLevel.Config.type == LevelType.Seconds)
        {
            StartCoroutine("NextTimeStep");
        }     

        //Cup config
        var balls = new List<Ball>();
        // Prewarm types are used in order up to ballsInCup; with ballsInCup 10 and 12 prewarm
        // types only the first 10 are added.
        foreach (var ballType in currentLevel.Config.prewarmBallTypes)
        {
            var prefab = ballPrefabs.GetPrefab(ballType);

            if (balls.Count < currentLevel.Config.ballsInCup)
            {
                balls.Add(prefab);
            } else
            {
                break;
            }
        }

        // Boosters are added on top of the prewarm balls and may push the total past ballsInCup;
        // each selected booster costs one item, and the analytics event is logged only when
        // spending succeeds.
        foreach (var boosterType in currentLevel.Config.availableBoosters)
        {
            var item = player.Inventory.GetConsumableItem(boosterType.ToString());
            if (item.Selected)
            {
                if (item.Spend(1))
                {
                    var prefab = ballPrefabs.GetPrefab(boosterType);
                    balls.Add(prefab);

                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add("Level", level.Config.ID);
                    parameters.Add("LevelWacCompleted", level.IsCompleted.ToString());
                    parameters.Add("NumberOfSessions", User.GameExperience.SessionsCount.ToString());
                    parameters.Add("NumberOfCompletedLevels", User.Player.GameScenario.CompletedScenarioLevelsCount.ToString());
                    parameters.Add("NumberOfFollowers", User.Player.Inventory.Followers.Count.ToString());

                    Analytics.LogEvent("BoosterActivated_" + item.ID, parameters);
                }
            }
        }

        // Default balls fill any gap: 6 prewarm and 1 booster with ballsInCup 10 adds 3.
        while (balls.Count < currentLevel.Config.ballsInCup)
        {
            var prefab = ballPrefabs.GetPrefab(currentLevel.Config.defaultBallType);
            balls.Add(prefab);
        }

        // Ordering by fresh GUIDs shuffles the list; otherwise balls spawn in prewarm, booster,
        // default order.
        var randomBalls = currentLevel.Config.randomizePrewarmBalls ? balls.OrderBy(a => Guid.NewGuid()).ToList() : balls;

        foreach (var ball in randomBalls)
        {
            // Balls are only queued here, so the cup fills gradually through CupController's spawn
            // coroutine, each with a random level color.
            cupController.AddBall(ball, currentLevel.Config.RandomColor);
        }
    }

    private IEnumerator NextTimeStep()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (Progress.IsPlaying)
            {
                Progress.NextStep();

                // After the decrement, steps 5 and below use the time-is-over effect instead of
                // the tick.
                if (Progress.Steps <= 5)
                {
                    Instantiate(timeIsOverEffectPrefab);
                } 
                else
                {
                    Instantiate(timeTickEffectPrefab);
                }

                // If a combo is running, FinishThisGame returns and OnComboFinish retries later.
                if (!Progress.IsPlaying) FinishThisGame();
            }
        }
    }

    /// <summary>
    /// Finishing waits while a combo is running, because OnComboFinish calls this again afterwards.
    /// A game that has already ended is not finished again.
    /// </summary>
    private void FinishThisGame()
    {
        if (isGameover || combo.IsActive) return;

        // A completed level goes to finish bonuses even with steps left; an incomplete one raises
        // onStepsFinished and leaves what follows to its listener.
        if (Progress.IsCompleted)
        {
            Invoke("ActivateFinishBonuses", 0.75f);
        } 
        else
        {
            if(onStepsFinished != null) onStepsFinished(this);
        }
    }

    /// <summary>
    /// Runs in passes: each fires one random bonus ball as a combo, whose OnComboFinish calls
    /// FinishThisGame again while play is stopped and so schedules the next pass. With no bonus
    /// balls, leftover steps are converted by SpawnStepBonus, and once neither remains the game
    /// quits.
    /// </summary>
    private void ActivateFinishBonuses()
    {
        if(!megaPopularity)
        {
            // The effect appears only when something is left to reward: remaining steps or bonus
            // balls.
            if(!Progress.IsFinished || cupController.BonusBalls.Count > 0)
            {
                Instantiate(megaPopularEffect, Vector3.zero, Quaternion.identity);
                megaPopularity = true;
            }
        }

        if (cupController.BonusBalls.Count > 0)
        {
            var random = UnityEngine.Random.Range(0, cupController.BonusBalls.Count);
            StartCombo(cupController.BonusBalls[random]);
        }
        else if(!Progress.IsFinished)
        {
            StartCoroutine("StartSpawnStepBonuses");
        }
        else
        {
            QuitGame();
        }
    }

    /// <summary>
    /// Waits two seconds, then hands off to SpawnStepBonus; the loop body runs once.
    /// </summary>
    private IEnumerator StartSpawnStepBonuses()
    {
        while(true)
        {
            yield return new WaitForSeconds(2f);
            StartCoroutine("SpawnStepBonus");
            break;
        }
    }

    private IEnumerator SpawnStepBonus()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // Every half second one Default or Dislike ball becomes the steps-bonus type and a
            // step is spent, so 4 leftover steps take about 2 seconds.
            cupController.ReplaceRandomBall(ballPrefabs.GetPrefab(currentLevel.Config.stepsBonusBallType));
            Progress.NextStep();
            if (Progress.IsFinished)
            {
                // The next pass, 1.5 seconds later, fires any bonus balls now in the cup.
                Invoke("ActivateFinishBonuses", 1.5f);
                break;
            }
        }
    }

    /// <summary>
    /// Records the outcome once. The result counts as completed only when steps ran out and the
    /// completion rule holds, so a completed level quit with steps left is saved as failed;
    /// followers are awarded and the level result saved before onGameFinished fires.
    /// </summary>
    public void QuitGame()
    {
        if (isGameover) return;
        isGameover = true;

        var tasksStates = new List<bool>();
        foreach (var task in Progress.Tasks)
        {
            tasksStates.Add(task.IsCompleted);
        }

        var result = new LevelResult(currentLevel, (Progress.IsFinished && Progress.IsCompleted), Progress.Score, tasksStates);

        if(result.IsCompleted)
        {
            player.Inventory.Followers.Add(result.FollowersAward);
        }

        currentLevel.SetResult(result.IsCompleted, result.Score, result.Rating);

        var effect = result.IsCompleted ? levelCompletedEffect : levelFailedEffect;
        Instantiate(effect, Vector3.zero, Quaternion.identity);

        if (onGameFinished != null) onGameFinished(this, result);
    }

    private void OnBallTouched(Ball ball)
    {
        // Touches are ignored after game over, while paused, on an activated ball, during a
        // running combo, or once play has stopped.
        if (isGameover || isPaused || ball.isActivated || combo.IsActive) return;
        if (!Progress.IsPlaying) return;

        StartCombo(ball);

        // In Taps levels each accepted touch costs a step, spent after the combo has been built.
        if (currentLevel.Config.type == LevelType.Taps)
        {
            Progress.NextStep();
        }
    }

    private void OnBallActivated(ComboItem comboItem)
    {
        // Game changes and task updates apply only to activated balls, but every item's own score
        // is added.
        if(comboItem.ball.isActivated)
        {
            comboItem.ball.PerformGameChanges(this);
            Progress.UpdateTasks(comboItem.ball);
        }
        Progress.AddScore(comboItem.score);
    }

    private void StartCombo(Ball ball)
    {
        // Every ball in the cup, not only the touched one, reacts to the combo start.
        foreach (var item in cupController.balls)
        {
            item.PerformGameChangesOnComboStart(this);
        }
        combo.NewCombo(ball);	
        // NewCombo builds the whole chain at once; this coroutine plays it out over time.
        StartCoroutine("UpdateCombo");
    }

    private IEnumerator UpdateCombo()
    {
        while(true)
        {
            yield return new WaitForEndOfFrame();
            combo.UpdateCombo(Time.deltaTime);

            // The check follows the update, so the combo ends on the frame its last item
            // activates.
            if (!combo.IsActive)
            {
                OnComboFinish(combo);
                break;
            }
        }
    }

    private void OnComboFinish(Combo combo)
    {
        // The voice is picked from the combo's total score before any balls are removed.
        var voice = scoreVoiceConfig.GetVoiceByScores(combo.Score);

        // The first item is the seed ball; its position is read before removal and reused for the
        // reward ball.
        var comboPosition = combo.comboItems[0].ball.GoTransform.position;
        cupController.RemoveBalls(combo.ActivatedBalls);

        for (int i = 0; i < cupController.balls.Count; i++)
        {
            cupController.balls[i].PerformGameChangesOnComboFinish(this);
        }

        BallType rewardBallType;
        // The number of items flagged bonusCombo decides the reward ball, which spawns immediately
        // at the seed's position rather than through the queue.
        if(currentLevel.Config.GetRewardBallType(combo.BonusCombo, out rewardBallType))
        {
            var ball = cupController.SpawnBall(ballPrefabs.GetPrefab(rewardBallType), comboPosition, true);
            ball.SetColor(currentLevel.Config.RandomColor);
        }

        // Special balls are chosen from the score after this combo and the score before it.
        var specialBalls = currentLevel.Config.GetSpecialBalls(Progress.Score, Progress.Score - combo.Score);
        foreach (var specialBall in specialBalls)
        {
            // AnyColor in a special-ball entry means a random level color.
            var color = specialBall.color != BallColor.AnyColor ? specialBall.color : currentLevel.Config.RandomColor;
            var prefab = ballPrefabs.GetPrefab(specialBall.ballType);
            cupController.AddBall(prefab, color);
        }

        // BallsCount includes queued balls, so only the remaining gap is filled; a full or
        // overfull cup gives zero or less and adds nothing.
        var needBallsCount = currentLevel.Config.ballsInCup - cupController.BallsCount;

        for (int i = 0; i < needBallsCount; i++)
        {
            cupController.AddBall(ballPrefabs.GetPrefab(currentLevel.Config.defaultBallType),
                currentLevel.Config.RandomColor);
        }

        if(voice != null)
        {
            AudioSource.PlayClipAtPoint(voice, Vector3.zero);
        }

        // This is where a finish deferred by a running combo is retried.
        if (!Progress.IsPlaying) FinishThisGame();
    }
}
