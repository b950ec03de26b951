using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;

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
