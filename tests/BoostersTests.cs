/*
 * Follows the Brush booster from the Level01 briefing. Selecting it without stock opens the
 * consumable dialog offering three, and buying there returns to the briefing with the booster
 * selected. Later taps toggle the selection, and Play spends one into the cup and logs a
 * BoosterActivated event.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoostersTests
{
    [Fact]
    public void Booster_bought_for_coins_is_selected_toggles_and_is_spent_into_the_cup_at_start()
    {
        Support.Start();
        var brief = Support.Brief("Level01");
        var brush = brief.boostersController.GetComponentsInChildren<BoosterController>()[0];
        var item = User.Player.Inventory.GetConsumableItem("Brush");

        brush.OnSelectBtn();
        Host.Run(0.2f);
        var dialog = Assert.IsType<ConsumableViewController>(Support.Top);
        Assert.Equal("x3", dialog.countText.text);

        dialog.shopItemController.OnBuyBtnPressed();
        Host.Run(0.2f);
        Assert.Same(brief, Support.Top);
        // Start leaves 30 coins (the coin shop test reads that balance), so 15 remain after the
        // purchase.
        Assert.Equal(15, User.Player.Wallet.VirtualBalance.amount);
        Assert.Equal(3, item.Count);
        Assert.True(brush.selectedImage.enabled);

        brush.OnSelectBtn();
        Assert.False(item.Selected);
        Assert.False(brush.selectedImage.enabled);
        brush.OnSelectBtn();
        Assert.True(brush.selectedImage.enabled);

        brief.OnPlayBtn();
        Host.Run(4f);
        var game = Support.Find<Game>();
        // Three bought and one used at the start of the level leaves 2 in the saved count.
        Assert.Equal(2, PlayerPrefs.GetInt("User.Player.Inventory.ConsumableItem.Brush.Count"));
        Assert.Single(game.cupController.balls, b => b.ballType == BallType.Brush);
        Assert.Contains(Analytics.Events, e => e.name == "BoosterActivated_Brush");
        Assert.Empty(Host.Errors);
    }
}
