/*
 * Exercises the meta rules directly on model objects, without the menus: life refill timing, the
 * wallet check, episode state changes, scenario cascading and the navigation stack. xUnit builds a
 * new class instance per test, so the constructor gives every test a fresh player.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MetaRulesTests
{
    public MetaRulesTests() { Support.Fresh(); }

    /// <summary>
    /// Real time passes between an action and its check, so a remaining time can only have shrunk.
    /// The range therefore accepts up to 0.1 minutes (6 s) under the expected value and only 0.01
    /// minutes over.
    /// </summary>
    static void Near(double minutes, TimeSpan actual) => Assert.InRange(actual.TotalMinutes, minutes - 0.1, minutes + 0.01);

    [Fact]
    public void Lives_refill_in_a_chain_and_a_new_life_takes_the_longest_wait()
    {
        var lives = User.Player.Inventory.Lives;
        // A full stock of 10 lives has no countdown.
        Assert.Equal(TimeSpan.Zero, lives.TimeToNextLife);
        for (int i = 0; i < 3; i++) Assert.True(lives.SpendLife());
        Assert.Equal(7, lives.AvailableLivesCount);
        Near(20, lives.TimeToNextLife);
        // Each missing life adds 20 minutes to the full refill, so 3 missing lives give 60.
        Near(60, lives.RefillTime - DateTime.UtcNow);

        lives.AddLife();
        Assert.Equal(8, lives.AvailableLivesCount);
        Near(20, lives.TimeToNextLife);
        // After one life comes back, 2 are missing. The full refill is now 40 minutes away, while
        // the next life is still 20.
        Near(40, lives.RefillTime - DateTime.UtcNow);

        for (int i = 0; i < 8; i++) Assert.True(lives.SpendLife());
        Assert.False(lives.SpendLife());
        // Eight more spends reach 0 and the ninth is refused. The refill now covers all 10 lives:
        // 10 × 20 = 200 minutes.
        Near(200, lives.RefillTime - DateTime.UtcNow);
    }

    [Fact]
    public void Wallet_enough_gives_the_shortfall()
    {
        var wallet = User.Player.Wallet;
        Assert.False(wallet.Enough(new Money(50, MoneyType.Virtual), out var shortfall));
        // The balance is 30, so asking for 50 reports a shortfall of 20. Asking for exactly 30
        // succeeds with none, so the check is inclusive.
        Assert.Equal(20, shortfall.amount);
        Assert.True(wallet.Enough(new Money(30, MoneyType.Virtual), out shortfall));
        Assert.Equal(0, shortfall.amount);
    }

    [Fact]
    public void Episode_opens_only_from_available_with_enough_followers()
    {
        var scenario = new GameScenario(Resources.Load<GameScenarioConfig>("GameScenario"), 0);
        var episode = scenario.Episodes[1];
        int notices = 0;
        scenario.episodeStateUpdated += (s, e) => notices++;

        Assert.False(episode.TryOpen(100));
        Assert.Equal(EpisodeState.Locked, episode.State);
        episode.SetAvailable();
        // The threshold is 3: a call with 2 leaves the episode Available, and a call with 3 opens
        // it.
        Assert.False(episode.TryOpen(2));
        Assert.Equal(EpisodeState.Available, episode.State);
        Assert.True(episode.TryOpen(3));
        Assert.Equal(EpisodeState.Opened, episode.State);
        episode.SetAvailable();
        // Of the four calls since subscribing, only two raised episodeStateUpdated.
        Assert.Equal(2, notices);
        episode.Unlock();
        Assert.Equal(EpisodeState.Unlocked, episode.State);
        episode.Levels[0].SetResult(true, 30, 1);
        Assert.Equal(EpisodeState.Completed, episode.State);
    }

    [Fact]
    public void Scenario_update_cascades_episodes_and_unlocks_levels_after_completed_ones()
    {
        var scenario = new GameScenario(Resources.Load<GameScenarioConfig>("GameScenario"), 0);
        var first = scenario.Episodes[0];
        // With 0 followers the first episode opens straight away.
        scenario.Update(0);
        Assert.Equal(EpisodeState.Opened, first.State);
        first.Unlock();
        first.Levels[0].SetResult(true, 30, 1);
        scenario.Update(0);
        Assert.True(first.Levels[1].IsUnlocked);
        // Winning a level unlocks only the next one, not the rest of the chain.
        Assert.False(first.Levels[2].IsUnlocked);

        foreach (var level in first.Levels) { level.Unlock(); level.SetResult(true, 30, 1); }
        // Once every level of the first episode is won, a scenario update with 3 followers opens
        // the second episode.
        scenario.Update(3);
        Assert.Equal(EpisodeState.Opened, scenario.Episodes[1].State);
    }

    /// <summary>
    /// Builds a bare view on its own GameObject, with a Canvas and a GraphicRaycaster, wired to
    /// nav. A dialog view is shown over the view beneath it instead of hiding it.
    /// </summary>
    static UIViewController View(UINavigationController nav, bool dialog = false)
    {
        var go = new GameObject("View");
        go.AddComponent<Canvas>();
        go.AddComponent<GraphicRaycaster>();
        var view = go.AddComponent<UIViewController>();
        view.navigationController = nav;
        view.isDialog = dialog;
        return view;
    }

    [Fact]
    public void Navigation_pushes_to_a_target_pops_to_a_target_and_shows_dialogs_over()
    {
        var nav = new GameObject("Nav").AddComponent<UINavigationController>();
        UIViewController a = View(nav), b = View(nav), c = View(nav), d = View(nav, true);
        nav.Push(a); Host.Run(0.1f);
        nav.Push(b); Host.Run(0.1f);
        nav.Push(d); Host.Run(0.1f);
        Assert.True(b.IsVisible && d.IsVisible);
        Assert.False(a.IsVisible);

        nav.Pop(); Host.Run(0.1f);
        nav.Push(c); Host.Run(0.1f);
        nav.Push(d, b); Host.Run(0.1f);
        // history lists the newest view first. Pushing d with target b pops back to b and drops c
        // from the history, yet c stays visible beneath the dialog.
        Assert.Equal(new[] { d, b, a }, nav.history.ToArray());
        Assert.True(d.IsVisible && c.IsVisible);

        nav.Pop(a); Host.Run(0.1f);
        // Popping to a leaves only a in the history and hides the dialog.
        Assert.Equal(new[] { a }, nav.history.ToArray());
        Assert.True(a.IsVisible);
        Assert.False(d.IsVisible);

        nav.Push(b); Host.Run(0.1f);
        nav.Push(c, a); Host.Run(0.1f);
        Assert.Equal(new[] { c, a }, nav.history.ToArray());
        Assert.True(c.IsVisible);
        Assert.False(b.IsVisible || a.IsVisible);

        nav.Push(b, d); Host.Run(0.1f);
        // The target d is not in the history, so the history is cut down to the pushed view alone.
        Assert.Equal(new[] { b }, nav.history.ToArray());
    }
}
