// Stand-in for the Unity engine: PlayerPrefs (a JSON file under Application.persistentDataPath), Application, Debug, Screen, Random.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine;

/// <summary>Values live in memory; Save (and Application.Quit) writes them to persistentDataPath/PlayerPrefs.json.</summary>
public static class PlayerPrefs
{
    sealed class Store
    {
        public Dictionary<string, int> ints = new();
        public Dictionary<string, float> floats = new();
        public Dictionary<string, string> strings = new();
    }
    static Store store;
    static Store S { get { if (store == null) Load(); return store; } }
    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

    internal static void Load() =>
        store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();

    public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
    public static void DeleteKey(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
    public static void DeleteAll() => store = new Store();
    public static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(S, Formatting.Indented));
    }

    public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
    public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
    public static void SetInt(string key, int value) { DeleteKey(key); S.ints[key] = value; }
    public static void SetFloat(string key, float value) { DeleteKey(key); S.floats[key] = value; }
    public static void SetString(string key, string value) { DeleteKey(key); S.strings[key] = value ?? ""; }
}

public static class Application
{
    /// <summary>Defaults to ./SaveData under the current directory; Host.Reset points it elsewhere.</summary>
    public static string persistentDataPath { get; internal set; } = Path.GetFullPath("SaveData");
    public static int targetFrameRate { get; set; } = -1;
    public static string loadedLevelName { get; internal set; } = "";
    /// <summary>Takes effect at the end of the current frame (or of the next Host.RunFrame when called outside a frame).</summary>
    public static void LoadLevel(string name) => Engine.pendingScene = name;
    /// <summary>
    /// Opens nothing: the URL is only recorded in Host.OpenedUrls and logged, where Unity hands it
    /// to the system browser.
    /// </summary>
    public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }
    public static void Quit() { PlayerPrefs.Save(); Host.QuitRequested = true; }
}

public static class Debug
{
    /// <summary>
    /// Always false in this stub, unlike Unity, where it is true in the Editor and in development
    /// builds.
    /// </summary>
    public static bool isDebugBuild => false;
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    public static void LogException(Exception exception)
    {
        Host.Errors.Add(exception);
        Console.Error.WriteLine(exception);
    }
}

public static class Screen
{
    /// <summary>
    /// Fixed at 720 by 1280, where Unity reports the actual screen or window size.
    /// </summary>
    public static int width => 720;
    public static int height => 1280;
}

public static class Random
{
    static System.Random rng = new System.Random();
    public static void InitState(int seed) => rng = new System.Random(seed);
    /// <summary>max excluded (unless max &lt;= min, then min).</summary>
    public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    /// <summary>Both ends included.</summary>
    public static float Range(float min, float max) => min + (float)(rng.Next() / (double)(int.MaxValue - 1)) * (max - min);
    /// <summary>
    /// NextDouble never returns 1, while Unity's Random.value can.
    /// </summary>
    public static float value => (float)rng.NextDouble();
}
