/*
 * Modal loading screen that callers push before a long operation and pop after it; Back does
 * nothing, so the user cannot dismiss it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingViewController: UIViewController
{
    public void StartLoading()
    {
        navigationController.Push(this);
    }

    public void FinishLoading()
    {
        navigationController.Pop();
    }

    public override void Back()
    {
        // do nothing
    }
}
