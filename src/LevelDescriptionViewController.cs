/*
 * Shows a level's title, photo, rating and score target before play, and starts the level.
 * InitWithLevel fills the panel and pushes this screen above the main menu. On appearing, the
 * boosters are set up, a coroutine keeps the lives count current, and ads are shown. The play
 * button spends one life, runs the blade animation and after two seconds hands the level to the
 * game screen. With no lives left, it opens the shots screen instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelDescriptionViewController: UIViewController
{
    public Text titleText;
    public Image photoImage;
    public Image ratingImage;
    public Image targetRatingImage;
    public List<Sprite> levelRatingSprites;
    public List<Sprite> targetRatingSprites;
    public Text targetScoreText;
    public Text taskDescriptionText;
    public Text shotsCountText;
    public GameObject spendShotEffect;
    public GameObject descriptionPanel;
    public Animator bladeAnimationCtrl;
    public AudioClip bladeSFX;
    public AudioClip backSFX;
    public Button playBtn;

    public BoostersController boostersController;

    public ShotsViewController shotsViewController;
    public MainMenuViewController mainMenuViewController;
    public GameViewController gameViewController;

    Level level;

    /// <summary>
    /// Allows Back until the play button starts loading; it is set true again each time the view
    /// appears.
    /// </summary>
    bool backEnabled = true;

	public void InitWithLevel(Level level)
    {
        this.level = level;

        titleText.text = level.Config.Title;
        // The large photo is loaded and shown only for a completed level.
        if (level.IsCompleted)
        {
            photoImage.sprite = Resources.Load<Sprite>(level.Config.LargeImagePath);
            photoImage.enabled = true;
        }
        else
        {
            photoImage.enabled = false;
        }
        descriptionPanel.SetActive(true);
        // Both sprite lists are indexed directly by rating values, so each needs an entry for
        // every rating the level can report.
        ratingImage.sprite = levelRatingSprites[level.Data.Raiting];
        targetRatingImage.sprite = targetRatingSprites[level.TargetRating];
        targetScoreText.text = level.TargetScore.ToString();

        playBtn.enabled = true;

        taskDescriptionText.text = level.Config.Descriprion;
        bladeAnimationCtrl.Play("Init");

        navigationController.Push(this, mainMenuViewController);
    }

    public override void ViewWillAppear()
    {
        backEnabled = true;

        boostersController.Init(level.Config.availableBoosters, User.Player);
        spendShotEffect.SetActive(false);
        base.ViewWillAppear();
    }

    public override void ViewDidAppear()
    {
        StartCoroutine("UpdateShotsValues", User.Player.Inventory);
        base.ViewDidAppear();
        AdvService.Instance.ShowAds();
    }

    public override void ViewWillDisappear()
    {
        // Stops the lives refresh and any pending scene load when the screen leaves.
        StopAllCoroutines();
        base.ViewWillDisappear();
    }

    public override void ViewDidDisappear()
    {
        boostersController.Terminate();
        base.ViewDidDisappear();
    }

    public override void Back()
    {
        if(backEnabled)
        {
            audioSource.PlayOneShot(backSFX);
            base.Back();
        }
    }

    public void OnPlayBtn()
    {
        // A life is spent up front, before the two-second transition begins.
        if(User.Player.Inventory.Lives.AvailableLivesCount > 0)
        {
            User.Player.Inventory.Lives.SpendLife();

            spendShotEffect.SetActive(true);
            descriptionPanel.SetActive(false);
            photoImage.enabled = false;

            audioSource.PlayOneShot(bladeSFX);
            bladeAnimationCtrl.Play("CameraBlades");

            StartCoroutine("LoadGameScene");
        }
        else
        {
            navigationController.Push(shotsViewController);
        }
    }

    /// <summary>
    /// The two seconds use unscaled time, so a zero time scale does not hold up the switch. Back
    /// and the play button stay disabled meanwhile, so the level cannot be started twice.
    /// </summary>
    IEnumerator LoadGameScene()
    {
        backEnabled = false;
        playBtn.enabled = false;
        float timer = 2;
        while (true)
        {
            yield return null;
            timer -= Time.unscaledDeltaTime;

            if (timer <= 0)
            {
                gameViewController.InitWithLevel(level);
                break;
            }
        }
    }

    IEnumerator UpdateShotsValues(Inventory inv)
    {
        while(true)
        {
            // Rewritten every frame until ViewWillDisappear stops the coroutine.
            shotsCountText.text = User.Player.Inventory.Lives.AvailableLivesCount.ToString();
            yield return null;
        }
    }
}
