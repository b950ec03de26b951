/*
 * Pause dialog during a level that shows whether the likes and tasks targets are met and asks to
 * resume or quit. Both buttons set IsQuit and go Back, and the stored callback receives the answer
 * once the dialog has fully disappeared.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuitGameViewController: UIViewController
{
    public Image likesStatusImage;
    public Image taskStatusImage;

    public Text likesDescriptionText;
    public Text tasksDescriptionText;

    public Sprite statusCompleted;
    public Sprite statusFailed;
    public GameObject tasksStatusView;

    private Action<bool> quitCallBack;
    private bool IsQuit;

    public void InitWithGame(Game game, Action<bool> callback)
    {
        quitCallBack = callback;
        // Starts false, so closing by any other Back counts as resume.
        IsQuit = false;

        likesDescriptionText.text = game.currentLevel.Config.LikesTargetDescription;

        likesStatusImage.sprite = game.Progress.RatingIndex > 0 ? statusCompleted : statusFailed;

        tasksStatusView.SetActive(game.Progress.Tasks.Count > 0);
        if (game.Progress.Tasks.Count > 0)
        {
            tasksDescriptionText.text = game.currentLevel.Config.TasksDescription;
            taskStatusImage.sprite = game.Progress.AllTasksIsCompleted ? statusCompleted : statusFailed;
        }

        navigationController.Push(this);
    }

    public void OnResumeBtn()
    {
        IsQuit = false;
        Back();
    }

    public void OnQuitBtn()
    {
        IsQuit = true;
        Back();
    }

    public override void ViewDidDisappear()
    {
        base.ViewDidDisappear();
        // Invoked after the base disappear, so the game is resumed or quit only once the dialog is
        // gone.
        if(quitCallBack != null)
        {
            quitCallBack(IsQuit);
        }
    }
}
