using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine, save and SDK state for each test, and the small ways tests reach the game.
/// </summary>
public static class Support
{
    public static void Fresh()
    {
        Host.Reset(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        foreach (var (type, field) in new[] { (typeof(User), "player"), (typeof(User), "gameExperience"), (typeof(AdvService), "instance"), (typeof(GameService), "instance") })
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        IAPService.Instance = null;
        Advertisement.Reset();
        Prime31.PlayGameServices.Reset();
        EtceteraAndroid.Reset();
        IAP.Reset();
        Analytics.Reset();
        UnityEngine.Random.InitState(7);
    }

    /// <summary>
    /// Starts the game from its first scene, as the player does, and runs until the main menu is up.
    /// </summary>
    public static void Start(bool closeDialogs = true)
    {
        Fresh();
        Scenes.Register();
        Application.LoadLevel(Scenes.Initialization);
        Host.Run(1.5f);
        if (closeDialogs) CloseDialogs();
    }

    /// <summary>
    /// Runs frames until the condition holds, 100 s of game time at most.
    /// </summary>
    public static void RunUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++) Host.RunFrame();
    }

    public static void CloseDialogs()
    {
        while (Top.isDialog) { Top.Back(); Host.Run(0.2f); }
    }

    public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    public static UIViewController Top { get { return Find<UINavigationController>().current; } }

    public static Level Level(string id) { return User.Player.GameScenario.GetLevelById(id); }

    public static LevelDescriptionViewController Brief(string levelId)
    {
        var brief = Find<LevelDescriptionViewController>();
        brief.InitWithLevel(Level(levelId));
        Host.Run(0.2f);
        return brief;
    }

    /// <summary>
    /// Opens the level's briefing, presses Play and runs until the game screen is up.
    /// </summary>
    public static Game Play(string levelId)
    {
        Brief(levelId).OnPlayBtn();
        Host.Run(4f);
        return Find<Game>();
    }

    public static Ball Tap(Game game)
    {
        var ball = game.cupController.balls.Find(b => b.ballType == BallType.Default && !b.isActivated);
        Host.Press(ball.transform.position);
        Host.Run(1f);
        return ball;
    }

    /// <summary>
    /// Taps until the steps run out, then runs until the game has handed over to the result (and
    /// its Continue is up) or to the briefing.
    /// </summary>
    public static void PlayOut(Game game)
    {
        while (game.Progress.IsPlaying) Tap(game);
        RunUntil(() => !game);
        Host.Run(12f);
    }

    /// <summary>
    /// Unlocks a level as its predecessor's completion would, and closes the dialogs it brings.
    /// </summary>
    public static void Unlock(string levelId)
    {
        Level(levelId).Unlock();
        Host.Run(0.2f);
        CloseDialogs();
    }

    public static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    public static T Ball<T>(BallColor color, float x, float y = 0) where T : Ball
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<CircleCollider2D>();
        var ball = go.AddComponent<T>();
        ball.spriteRenderer = go.AddComponent<SpriteRenderer>();
        ball.ballColor = color;
        ball.score = 10;
        return ball;
    }

    public static Combo Play(Ball tapped)
    {
        var combo = new Combo();
        combo.NewCombo(tapped);
        for (int i = 0; i < 100 && combo.IsActive; i++) combo.UpdateCombo(0.1f);
        return combo;
    }
}
