/*
 * Lives screen, opened from the level description when no lives are left, offering a free life and
 * purchases. While visible, a coroutine updates the count and the countdown every frame. It goes
 * Back automatically as soon as a life is available and this screen is on top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShotsViewController: UIViewController
{
    public Text shotsCountText;
    public Text shotsTimerText;

    public ShopItemController shopItemController;
    public ShopItemController freeShotCtrl;
    public FreeShotController freeShotController;

    public override void ViewWillAppear()
    {
        freeShotCtrl.Init(User.Player);
        freeShotController.Init();
        shopItemController.Init(User.Player);
        base.ViewWillAppear();
    }

    public override void ViewDidAppear()
    {
        StartCoroutine("UpdateShotsValues", User.Player.Inventory);
        base.ViewDidAppear();
    }

    public override void ViewWillDisappear()
    {
        freeShotCtrl.Terminate();
        shopItemController.Terminate();
        // Stops the per-frame refresh when leaving.
        StopAllCoroutines();
        base.ViewWillDisappear();
    }

    IEnumerator UpdateShotsValues(Inventory inv)
    {
        while (true)
        {
            shotsCountText.text = User.Player.Inventory.Lives.AvailableLivesCount.ToString();
            shotsTimerText.text = User.Player.Inventory.Lives.TimeToNextLifeString;

            // The visibility and top-of-stack checks keep it from popping another screen; the
            // break ensures Back is issued only once.
            if(User.Player.Inventory.Lives.AvailableLivesCount > 0 &&
                IsVisible && navigationController.current == this)
            {
                Back();
                break;
            }
            yield return null;
        }
    }
}
