/*
 * Offers the remove-ads purchase and a restore button. While shown, a coroutine checks every frame
 * and closes the screen itself once the player's advertisement setting is off. Restore shows the
 * loading screen, if one is assigned, until the purchase service calls back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NoAdsViewController: UIViewController
{
    public ShopItemController shopItemController;
    public LoadingViewController loadingViewController;

    public override void ViewWillAppear()
    {
        shopItemController.Init(User.Player);

        base.ViewWillAppear();
    }

    public override void ViewDidAppear()
    {
        StartCoroutine("UpdateState");
        base.ViewDidAppear();
    }

    IEnumerator UpdateState()
    {
        while(true)
        {
            // The visibility and top-of-stack checks stop Back from firing while another screen,
            // such as the loading view, is on top.
            if (!User.Player.Settings.Advertisement && IsVisible && navigationController.current == this)
            {
                Back();
            }
            yield return null;
        }
    }

    public override void ViewWillDisappear()
    {
        shopItemController.Terminate();
        StopAllCoroutines();
        base.ViewWillDisappear();
    }

    public void OnRestoreBtn()
    {
        if (loadingViewController != null)
        {
            loadingViewController.StartLoading();
        }

        IAPService.Instance.RestorePurchases(User.Player, OnRestoredFinished);
    }

    void OnRestoredFinished(bool status)
    {
        // The loading screen closes whatever the restore status.
        if (loadingViewController != null)
        {
            loadingViewController.FinishLoading();
        }
    }
}
