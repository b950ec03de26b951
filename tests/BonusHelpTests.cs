/*
 * Checks the bonus description dialog in both of its uses. Left open at start, it is the top
 * screen and presents Brush under the new-bonus title. Opened through the help button, it hides
 * that title and shows both paging buttons, and Next and Prev cycle through the two unlocked
 * bonuses, Brush and MegaLike, wrapping at either end.
 */
using UnityEngine;
using Xunit;

public class BonusHelpTests
{
    [Fact]
    public void New_bonus_shows_on_unlock_and_help_pages_the_unlocked_bonuses_with_wrap_around()
    {
        Support.Start(closeDialogs: false);
        var bonus = Support.Find<BonusDescriptionViewController>();
        Assert.Same(bonus, Support.Top);
        Assert.True(bonus.newBonusTitle.enabled);
        Assert.Equal("Brush", bonus.titleText.text);
        Support.CloseDialogs();

        Support.Find<MainMenuViewController>().OnHelpBtn();
        Host.Run(0.2f);
        Assert.Same(bonus, Support.Top);
        Assert.False(bonus.newBonusTitle.enabled);
        Assert.True(bonus.nextBtn.gameObject.activeSelf && bonus.prevBtn.gameObject.activeSelf);
        Assert.Equal("Brush", bonus.titleText.text);
        bonus.OnNextBtn();
        Assert.Equal("MegaLike", bonus.titleText.text);
        bonus.OnNextBtn();
        Assert.Equal("Brush", bonus.titleText.text);
        bonus.OnPrevBtn();
        Assert.Equal("MegaLike", bonus.titleText.text);
        Assert.Empty(Host.Errors);
    }
}
