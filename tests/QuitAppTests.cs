/*
 * Checks that back on the main menu asks before quitting, and that confirming requests the
 * application quit at once, without running a frame.
 */
using UnityEngine;
using Xunit;

public class QuitAppTests
{
    [Fact]
    public void Back_on_the_menu_opens_the_quit_dialog_and_quit_ends_the_application()
    {
        Support.Start();
        Support.Find<MainMenuViewController>().Back();
        Host.Run(0.2f);
        Assert.IsType<QuitAppDialogViewController>(Support.Top);

        Support.Find<QuitAppDialogViewController>().OnQuitBtn();

        Assert.True(Host.QuitRequested);
    }
}
