/*
 * Plays the end-of-level sequence for a completed level. InitWithLevelResult fills in the title,
 * photo and follower text, then pushes the screen above the main menu with the continue button
 * hidden and Back blocked. After appearing, it reports leaderboards and starts a chain of
 * coroutines, each starting the next: a two-second wait, then the score photo panel opens, then
 * the score counts up over three seconds with rising sound pitch and rating bar, then the rating
 * settles to its final value. Last come the followers panel and the continue button, which
 * re-enable Back.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelResultViewController: UIViewController
{
    public Text titleText;
    public Image photoImage;
    public GameObject photoFadeView;
    public ScorePhotoPanelView scorePhotoPanel;
    public Text scoreText;
    public RatingProgressView ratingProgressView;
    public Text newFollowersText;
    public GameObject followersPanel;
    public Button continueBtn;
    public AudioSource scoreChargeSFX;

    public MainMenuViewController mainMenuViewController;

    LevelResult levelResult;

    /// <summary>
    /// Stays false until EnableContinue finishes, so the result cannot be dismissed while the
    /// sequence runs.
    /// </summary>
    bool backEnabled = false;

    /// <summary>
    /// Durations in seconds for the score count-up and the rating settle.
    /// </summary>
    float scoreChargeTime = 3;
    float setRatingTime = 0.5f;

    public string NewFollowersText
    {
        get
        {
            // Empty until a result has been set.
            if (levelResult == null)
            {
                return string.Empty;
            }

            string rawText = "You got {0} new followers";
            // The plural term is used only for awards above one, so both 0 and 1 use the singular
            // term.
            string term = levelResult.FollowersAward > 1? "YouGotFollowers": "YouGotFollower";

            // Falls back to the built-in English text when the term has no translation or the
            // translation is null; {0} receives the follower count.
            if (!LocalizationManager.TryGetTermTranslation(term, out rawText) || rawText == null)
            {
                rawText = "You got {0} new followers";
            }

            return string.Format(rawText, levelResult.FollowersAward);
        }
    }

    public void InitWithLevelResult(LevelResult levelResult)
    {
        this.levelResult = levelResult;

        titleText.text = levelResult.Level.Config.Title;
        photoImage.sprite = Resources.Load<Sprite>(levelResult.Level.Config.LargeImagePath);
        newFollowersText.text = NewFollowersText;
        followersPanel.SetActive(false);
        continueBtn.gameObject.SetActive(false);

        backEnabled = false;

        navigationController.Push(this, mainMenuViewController);
    }

    public override void ViewWillAppear()
    {
        // The bar starts empty so the count-up fills it from zero.
        ratingProgressView.UpdateValues(0);
        photoFadeView.SetActive(true);

        base.ViewWillAppear();
    }

    public override void ViewDidAppear()
    {
        GameService.Instance.ReportLeaderboards(User.Player);
        StartCoroutine("StartDelay");
        base.ViewDidAppear();
    }

    public override void ViewDidDisappear()
    {
        photoFadeView.SetActive(false);
        base.ViewDidDisappear();
    }

    public void OnContinueBtn()
    {
        Back();
    }

    IEnumerator StartDelay()
    {
        // Each of these loops runs once and breaks; it only wraps a single wait before starting
        // the next step.
        while(true)
        {
            yield return new WaitForSeconds(2);
            StartCoroutine("OpenScorePhotoPanel");
            break;
        }
    }

    IEnumerator OpenScorePhotoPanel()
    {
        while(true)
        {
            scoreText.text = "0";
            scorePhotoPanel.Show(true);

            yield return new WaitForSeconds(0.5f);
            StartCoroutine("ScoreCharge");
            break;
        }
    }

    IEnumerator ScoreCharge()
    {
        float ratingProgress = 0;
        float timer = 0;

        float maxSfxPitch = 2;

        scoreChargeSFX.pitch = 1;
        scoreChargeSFX.Play();

        while(true)
        {
            yield return new WaitForEndOfFrame();

            // Progress is elapsed time over three seconds, clamped to 0..1. For a score of 900 at
            // 1.5 s, the text shows 450 and the pitch is halfway from 1 to 2, at 1.5.
            float progress = Mathf.Clamp01(timer/ scoreChargeTime);

            int currentScore = Mathf.RoundToInt(progress * levelResult.Score);

            scoreText.text = currentScore.ToString();
            ratingProgress = levelResult.Level.Config.levelLikes.GetRaitingProgress(currentScore);
            ratingProgressView.UpdateValues(ratingProgress);

            scoreChargeSFX.pitch = Mathf.Lerp(1, maxSfxPitch, progress);

            // Unscaled time keeps the count-up running even if the time scale is zero.
            timer += Time.unscaledDeltaTime;

            if (timer > scoreChargeTime)
            {
                // The exact score is written at the end, since the last rounded frame value can
                // fall short of it.
                scoreText.text = levelResult.Score.ToString();
                StartCoroutine(SetRating(ratingProgress));

                scoreChargeSFX.Stop();
                break;
            }
        }
    }

    IEnumerator SetRating(float currentRatingProgress)
    {
        float timer = 0;

        while (true)
        {
            yield return new WaitForEndOfFrame();

            // Over half a second the bar moves from the last count-up value toward its whole part,
            // for example from 2.7 to 2.0. The final rating is then set directly.
            ratingProgressView.UpdateValues(Mathf.Lerp(currentRatingProgress, Mathf.Floor(currentRatingProgress), Mathf.Clamp01(timer/ setRatingTime)));

            timer += Time.unscaledDeltaTime;

            if (timer > setRatingTime)
            {
                ratingProgressView.UpdateValues(levelResult.Rating);
                scorePhotoPanel.Show(false);

                StartCoroutine("EnableContinue");
                break;
            }
        }
    }

    IEnumerator EnableContinue()
    {
        while(true)
        {
            float time = 3f;
            // When followers were earned, their panel is shown and the continue button waits three
            // seconds; otherwise it waits one.
            if (levelResult.FollowersAward > 0)
            {
                followersPanel.SetActive(true);
            }
            else
            {
                time = 1;
            }
            yield return new WaitForSeconds(time);
            backEnabled = true;
            continueBtn.gameObject.SetActive(true);
            AdvService.Instance.ShowAds();
            break;
        }
    }

    public override void Back()
    {
        if(backEnabled)
        {
            scorePhotoPanel.Show(false);
            base.Back();
        }
    }
}
