// Stands in for the player host: starts the game on the stand-in engine, runs its frames and plays one level in place of a player's taps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// One fixed step: the time each Host.RunFrame advances, and what tapTimer gains each frame.
    /// </summary>
    const float Frame = 1f / 30f;
    const int MaxFrames = 30 * 60 * 10;   // ten minutes of game time at most
    /// <summary>
    /// This is the number of seconds the game screen must be on top between taps. With Frame at
    /// 1/30, that is about 45 frames.
    /// </summary>
    const float TapEvery = 1.5f;

    /// <summary>
    /// The normal order is Menu, Briefing, Playing, Result, Leaving, Done. Briefing jumps to Done
    /// when no lives are left, and Playing does so when a played level falls back to the briefing.
    /// </summary>
    enum Phase { Menu, Briefing, Playing, Result, Leaving, Done }

    public static int Main(string[] args)
    {
        // The save folder is the first argument, or ./save if there is none. It is made absolute
        // and created if missing.
        var folder = Path.GetFullPath(args.Length > 0 ? args[0] : "./save");
        Directory.CreateDirectory(folder);
        // Reset must come first. It clears the registered scenes and resources, so anything
        // Register added before it would be lost.
        Host.Reset(folder);
        Scenes.Register();
        // Because this is called outside a frame, the load only takes effect at the end of the
        // first RunFrame below.
        Application.LoadLevel(Scenes.Initialization);

        var phase = Phase.Menu;
        UIViewController shown = null;
        bool played = false;
        float tapTimer = 0;
        int frame = 0, endFrame = 0;
        // The loop stops at the frame cap (18000 frames), when phase reaches Done, or once the
        // game calls Application.Quit.
        for (; frame < MaxFrames && phase != Phase.Done && !Host.QuitRequested; frame++)
        {
            Host.RunFrame(Frame);
            // This stays null until a scene with a navigation controller exists. Only the first
            // controller found is used.
            var nav = Object.FindObjectsOfType<UINavigationController>().FirstOrDefault();
            var top = nav != null && nav.history.Count > 0 ? nav.current : null;
            // This is checked before the visibility test, so the Leaving wait ends on time even
            // while no screen is shown.
            if (phase == Phase.Leaving && frame >= endFrame) phase = Phase.Done;
            // Frames without a visible top screen only advance the engine.
            if (top == null || !top.IsVisible) continue;
            // Each new top screen is printed once. A screen shown again after another one is
            // printed again.
            if (top != shown) { shown = top; Print(top); }

            switch (phase)
            {
                case Phase.Menu:
                    // Dialogs covering the menu are closed first, and other screens are left
                    // alone. The phase moves on as soon as Play is pressed, without waiting for
                    // the briefing to appear.
                    if (top is MainMenuViewController menu) { Say("press Play on the bottom panel"); menu.botomPanelController.OnPlayBtn(); phase = Phase.Briefing; }
                    else if (top.isDialog) { Say("close " + top.name); top.Back(); }
                    break;
                case Phase.Briefing:
                    if (top is LevelDescriptionViewController brief)
                    {
                        // Stops before pressing Play when the player's available lives count is
                        // zero.
                        if (User.Player.Inventory.Lives.AvailableLivesCount == 0) { Say("no lives left: stop"); phase = Phase.Done; break; }
                        Say("press Play on the briefing");
                        brief.OnPlayBtn();
                        phase = Phase.Playing;
                    }
                    else if (top.isDialog) { Say("close " + top.name); top.Back(); }
                    break;
                case Phase.Playing:
                    if (top is GameViewController game)
                    {
                        // Marks that the game screen has appeared. A briefing seen after this
                        // means the level ended and returned to it, not that play has yet to
                        // start.
                        played = true;
                        // The timer only grows while the game screen is on top. It restarts at
                        // zero after each tap, so any excess over TapEvery is dropped.
                        if ((tapTimer += Frame) >= TapEvery) { tapTimer = 0; Tap(game); }
                    }
                    else if (top is PlayOnViewController playOn) { Say("quit on the play-on dialog"); playOn.OnQuitBtn(); }
                    else if (top is QuitGameViewController quit) { Say("resume"); quit.OnResumeBtn(); }
                    else if (top is LevelResultViewController) phase = Phase.Result;
                    else if (played && top is LevelDescriptionViewController) { Say("level failed: back on the briefing, stop"); phase = Phase.Done; }
                    break;
                case Phase.Result:
                    // Waits on the result screen until its continue button is active.
                    if (top is LevelResultViewController result && result.continueBtn.gameObject.activeSelf)
                    {
                        Print(result);
                        Say("press Continue");
                        result.OnContinueBtn();
                        phase = Phase.Leaving;
                        // Allows 90 more frames, three seconds at Frame, for the return to the
                        // menu.
                        endFrame = frame + 90;
                    }
                    break;
            }
        }

        // After the loop, the main menu is printed once more if it is visible and was not the last
        // screen printed.
        var mainMenu = Object.FindObjectOfType<MainMenuViewController>();
        if (mainMenu != null && mainMenu.IsVisible && shown != mainMenu) Print(mainMenu);
        var player = User.Player;
        Say($"end after {frame} frames: followers {player.Inventory.Followers.Count}, coins {player.Wallet.VirtualBalance.FullAmountText}, " +
            $"lives {player.Inventory.Lives.AvailableLivesCount}, completed levels {player.GameScenario.CompletedScenarioLevelsCount}, script errors {Host.Errors.Count}");
        // Writes the prefs under the folder that Host.Reset set as the persistent data path.
        PlayerPrefs.Save();
        // The exit code is always 0, even when script errors occurred.
        return 0;
    }

    // Taps the live ball with the most same-coloured balls touching it.
    static void Tap(GameViewController game)
    {
        // Does nothing unless a Game exists and its progress reports that play is under way.
        var play = Object.FindObjectOfType<Game>();
        if (play == null || play.Progress == null || !play.Progress.IsPlaying) return;
        // Candidates are balls that are active, not yet activated and touchable.
        var balls = Object.FindObjectsOfType<Ball>().Where(b => b != null && b.gameObject.activeInHierarchy && !b.isActivated && b.touchable).ToList();
        if (balls.Count == 0) return;
        // Each ball scores the number of same-coloured balls within 1.1 units, itself included at
        // distance 0. For example, a red ball with two red neighbours 1.0 away scores 3 and beats
        // a lone blue ball scoring 1. OrderByDescending is stable, so ties go to the first ball
        // FindObjectsOfType returned.
        var ball = balls.OrderByDescending(b => balls.Count(o => o.ballColor == b.ballColor && Vector3.Distance(o.transform.position, b.transform.position) <= 1.1f)).First();
        var p = ball.transform.position;
        Say($"{Texts(game)} | tap {ball.ballType} {ball.ballColor} at ({p.x:F2}, {p.y:F2})");
        // The press is queued and lands during the next RunFrame, using the ball's position as the
        // screen point.
        Host.Press(p);
    }

    static void Print(UIViewController screen) => Say($"[{screen.name}] {Texts(screen)}");

    // The texts a screen shows: its own Text fields and those of its parts (wallet, target panel...).
    static string Texts(UIViewController screen)
    {
        var parts = new List<string>();
        // Reads only public instance fields, so private serialized texts are not listed.
        void Collect(Component c, string prefix)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var v = f.GetValue(c);
                // A non-empty Text is listed as name="text". At the top level only, a
                // MonoBehaviour that is not a screen and sits under this screen's transform is
                // scanned once more, with its field name plus a dot as prefix. Parts of parts are
                // therefore never reached.
                if (v is Text t && t != null && !string.IsNullOrEmpty(t.text)) parts.Add($"{prefix}{f.Name}=\"{t.text}\"");
                else if (prefix == "" && v is MonoBehaviour part && part && !(part is UIViewController) && Under(part.transform, screen.transform))
                    Collect(part, f.Name + ".");
            }
        }
        Collect(screen, "");
        return string.Join(" ", parts);
    }

    /// <summary>
    /// Returns true when t is root itself or when root is one of t's ancestors.
    /// </summary>
    static bool Under(Transform t, Transform root) { for (; t != null; t = t.parent) if (t == root) return true; return false; }

    /// <summary>
    /// Every output line starts with "# ".
    /// </summary>
    static void Say(string line) => Console.WriteLine("# " + line);
}
