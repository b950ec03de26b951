/*
 * Boots without closing dialogs and checks that the store, ads and game services are initialized.
 * It also checks that the MainMenu scene is loaded and visible and that Level01 is unlocked from
 * the start.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class StartTests
{
    [Fact]
    public void Start_goes_through_initialization_to_the_main_menu()
    {
        Support.Start(closeDialogs: false);

        Assert.NotNull(IAPService.Instance);
        Assert.True(IAP.IsInitialized);
        Assert.True(Advertisement.allowPrecache && Advertisement.isInitialized);
        Assert.True(GameService.Instance.IsAuthenticated);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(Support.Find<MainMenuViewController>().IsVisible);
        Assert.True(Support.Level("Level01").IsUnlocked);
        Assert.Empty(Host.Errors);
    }
}
