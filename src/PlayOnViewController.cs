/*
 * Dialog shown when a level runs out of steps, offering to buy more play. InitWithGame stores the
 * game and callback, shows the tap or time title by level type, marks the likes and tasks targets
 * as met or failed, and pushes itself. A successful purchase calls PlayOn on the game's progress
 * and closes the dialog; the quit button closes it with IsQuit set. The callback receives IsQuit
 * after the dialog has fully disappeared.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayOnViewController: UIViewController
{
    public ShopItemController shopItemController;

    public Text tapsTitleText;
    public Text timeTitleText;

    public Image likesStatusImage;
    public Image taskStatusImage;

    public Text likesDescriptionText;
    public Text tasksDescriptionText;

    public Sprite statusCompleted;
    public Sprite statusFailed;
    public GameObject tasksStatusView;

    private Action<bool> quitCallBack;
    private bool IsQuit;

    private Game game;

    public void InitWithGame(Game game, Action<bool> callback)
    {
        this.game = game;

        quitCallBack = callback;

        tapsTitleText.enabled = game.currentLevel.Config.type == LevelType.Taps;
        timeTitleText.enabled = game.currentLevel.Config.type == LevelType.Seconds;

        likesDescriptionText.text = game.currentLevel.Config.LikesTargetDescription;

        // A RatingIndex above zero counts as the likes target being met.
        likesStatusImage.sprite = game.Progress.RatingIndex > 0 ? statusCompleted : statusFailed;
        
        // The tasks row is hidden for levels without tasks.
        tasksStatusView.SetActive(game.Progress.Tasks.Count > 0);
        if (game.Progress.Tasks.Count > 0)
        {
            tasksDescriptionText.text = game.currentLevel.Config.TasksDescription;
            taskStatusImage.sprite = game.Progress.AllTasksIsCompleted ? statusCompleted : statusFailed;
        }

        navigationController.Push(this);
    }

    public void OnQuitBtn()
    {
        IsQuit = true;
        Back();
    }

    public override void ViewDidAppear()
    {
        shopItemController.Init(User.Player);
        shopItemController.ReceiptReceived += OnReceiptReceived;
        base.ViewDidAppear();
    }

    public override void ViewDidDisappear()
    {
        shopItemController.ReceiptReceived -= OnReceiptReceived;
        shopItemController.Terminate();
        base.ViewDidDisappear();

        // Runs after the base disappear, so the caller resumes or quits only once the dialog is
        // gone.
        if(quitCallBack != null)
        {
            quitCallBack(IsQuit);
        }
    }

    void OnReceiptReceived(Receipt receipt)
    {
        // Only a successful receipt, with a game set, grants play-on.
        if(receipt.Status == PurchaseStatus.OK && game != null)
        {
            IsQuit = false;
            game.Progress.PlayOn();

            Back();
        }
    }
}
