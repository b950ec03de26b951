// Stand-in for the Unity engine: the player loop (messages, coroutines, Invoke, destruction, scene loading), Host, Time, Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// The host's (Unity player's) side, for example/ and tests only.
/// Application.LoadLevel takes effect at the end of the current frame; called outside a frame, at the end of the next RunFrame.
/// Destroy outside a frame likewise takes effect at the end of the next RunFrame. Objects made inside a scene builder are woken
/// (Awake, OnEnable, in creation order) right after it returns; Start comes at the beginning of the next frame.
/// Exceptions thrown by game code inside messages, coroutines and Invokes are logged (stderr) and kept in Errors, as Unity logs them.
/// </summary>
public static class Host
{
    public static List<string> OpenedUrls { get; } = new List<string>();
    public static bool QuitRequested { get; internal set; }
    public static int FrameCount => Engine.frameCount;
    public static List<Exception> Errors { get; } = new List<Exception>();

    /// <summary>Forgets everything (objects without messages, scenes, resources, coroutines, invokes, input, time, audio state)
    /// and points Application.persistentDataPath, and so PlayerPrefs, at the folder.</summary>
    public static void Reset(string persistentDataPath)
    {
        foreach (var go in Engine.gameObjects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
        Engine.Clear();
        Time.timeScale = 1; Time.deltaTime = Time.unscaledDeltaTime = 0;
        Input.mousePosition = Vector3.zero;
        OpenedUrls.Clear(); Errors.Clear(); QuitRequested = false;
        AudioListener.pause = false; AudioListener.volume = 1;
        Resources.Reset();
        Application.loadedLevelName = "";
        Application.persistentDataPath = Path.GetFullPath(persistentDataPath);
        PlayerPrefs.Load();
    }

    public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

    /// <summary>Resources.Load(path) returns it first. A GameObject or component registered here becomes a prefab asset.</summary>
    public static void RegisterResource(string path, Object asset) => Resources.Register(path, asset);

    /// <summary>The GameObject (with children) becomes a prefab asset: no messages, no loop, not found, kept across scene loads.</summary>
    public static T MarkPrefab<T>(T obj) where T : Object
    {
        var go = obj as GameObject ?? (obj as Component)?.gameObject;
        if (go == null) return obj;
        go.prefabFlag = true;
        if (go.transform.parentT != null) go.transform.SetParent(null);
        foreach (var c in go.GetComponentsInChildren<Behaviour>(true))
        {
            c.onEnabled = false;
            if (c is MonoBehaviour mb) { Engine.StopCoroutines(mb, _ => true); Engine.invokes.RemoveAll(i => i.owner == (object)mb); }
        }
        return obj;
    }

    /// <summary>One frame of that unscaled length: Start, Update, coroutines, Invokes, end-of-frame coroutines, destruction, scene load.</summary>
    public static void RunFrame(float seconds = 1f / 30f) => Engine.RunFrame(seconds);

    /// <summary>Frames until that much unscaled time has passed; stops early once Application.Quit was called.</summary>
    public static void Run(float seconds, float frame = 1f / 30f)
    {
        for (double t = 0; t < seconds - 1e-6 && !QuitRequested; t += frame) RunFrame(frame);
    }

    /// <summary>The mouse is pressed at that point during the next frame, then released.</summary>
    public static void Press(Vector3 screenPoint) => Engine.nextPress = screenPoint;

    /// <summary>Input.GetKeyUp(key) is true during the next frame.</summary>
    public static void ReleaseKey(KeyCode key) => Engine.nextKeysUp.Add(key);

    /// <summary>Sends OnApplicationFocus(focused) now to every live enabled MonoBehaviour that has it.</summary>
    public static void SetFocus(bool focused)
    {
        foreach (var mb in Engine.LiveBehaviours()) if (mb.onEnabled) Engine.Send(mb, "OnApplicationFocus", focused);
    }
}

public static class Time
{
    static float scale = 1;
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float time => (float)Engine.time;
    public static float unscaledTime => (float)Engine.unscaledTime;
    public static int frameCount => Engine.frameCount;
    public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
}

public static class Input
{
    public static Vector3 mousePosition { get; internal set; }
    /// <summary>
    /// Only button 0 is ever reported down, and only during the frame after Host.Press. Unity
    /// reports every mouse button.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
    public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
}

static class Engine
{
    internal sealed class Invocation { public MonoBehaviour owner; public string method; public double due; public int frame; }

    internal static readonly List<GameObject> gameObjects = new();
    internal static readonly List<Object> destroyQueue = new();
    internal static readonly List<Coroutine> coroutines = new(), endOfFrame = new();
    internal static readonly List<Invocation> invokes = new();
    internal static readonly List<MonoBehaviour> startQueue = new();
    internal static readonly List<GameObject> pending = new();
    static readonly HashSet<GameObject> pendingSet = new();
    internal static readonly Dictionary<string, Action> scenes = new();
    internal static readonly HashSet<KeyCode> keysUp = new(), nextKeysUp = new();
    internal static Vector3? nextPress;
    internal static bool mouseDown, inFrame;
    internal static int suspend, frameCount;
    internal static double time, unscaledTime;
    internal static string pendingScene;

    internal static void Clear()
    {
        gameObjects.Clear(); destroyQueue.Clear(); coroutines.Clear(); endOfFrame.Clear(); invokes.Clear(); startQueue.Clear();
        pending.Clear(); pendingSet.Clear(); scenes.Clear(); keysUp.Clear(); nextKeysUp.Clear();
        nextPress = null; mouseDown = inFrame = false; suspend = frameCount = 0; time = unscaledTime = 0; pendingScene = null;
    }

    internal static IEnumerable<MonoBehaviour> LiveBehaviours()
    {
        foreach (var go in gameObjects.ToArray())
            if (!go.destroyed && !go.IsPrefab && go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
    }

    // ---- waking: brings each component's Awake/OnEnable/OnDisable state in line with its object ----
    static void Defer(GameObject go) { if (pendingSet.Add(go)) pending.Add(go); }

    internal static void EndSuspend()
    {
        if (--suspend > 0) return;
        var list = pending.ToArray();
        pending.Clear(); pendingSet.Clear();
        foreach (var go in list) Refresh(go);
    }

    internal static void Refresh(GameObject go)
    {
        if (suspend > 0) { Defer(go); return; }
        if (go.destroyed || go.IsPrefab) return;
        foreach (var c in go.components.ToArray()) RefreshComponent(c);
        foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
    }

    internal static void RefreshComponent(Component c)
    {
        var go = c.go;
        if (suspend > 0) { Defer(go); return; }
        if (c.destroyed || go.destroyed || go.IsPrefab) return;
        if (go.activeInHierarchy && !c.awoken) { c.awoken = true; if (c is MonoBehaviour a) Send(a, "Awake"); }
        if (c is Behaviour b)
        {
            bool want = go.activeInHierarchy && b.enabledFlag && !b.destroyed && !go.destroyed;
            if (want && !b.onEnabled)
            {
                b.onEnabled = true;
                if (b is MonoBehaviour m) { if (!m.started) startQueue.Add(m); Send(m, "OnEnable"); }
            }
            else if (!want && b.onEnabled)
            {
                b.onEnabled = false;
                if (b is MonoBehaviour m) Send(m, "OnDisable");
            }
        }
        if (!go.activeInHierarchy && c is MonoBehaviour s) StopCoroutines(s, _ => true);
    }

    // ---- messages ----
    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();

    /// <summary>A method by name on any access level through the class hierarchy; argc -1 accepts 0 or 1 parameter.</summary>
    internal static MethodInfo FindMethod(Type type, string name, int argc)
    {
        var key = (type, name, argc);
        if (methods.TryGetValue(key, out var found)) return found;
        for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(m => m.Name == name && (argc < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == argc))
                .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
        return methods[key] = found;
    }

    internal static void Send(MonoBehaviour mb, string message) => Send(mb, message, null, 0);
    internal static void Send(MonoBehaviour mb, string message, object arg) => Send(mb, message, arg, 1);
    static void Send(MonoBehaviour mb, string message, object arg, int argc)
    {
        var m = FindMethod(mb.GetType(), message, argc);
        if (m == null) return;
        try
        {
            if (m.Invoke(mb, argc == 1 ? new[] { arg } : null) is IEnumerator e) StartCoroutine(mb, e, message);
        }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
    }

    // ---- coroutines ----
    static bool Alive(MonoBehaviour mb) => !mb.destroyed && mb.go != null && !mb.go.destroyed && mb.go.activeInHierarchy && !mb.go.IsPrefab;

    internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
    {
        if (routine == null) return null;
        if (!Alive(mb)) { Debug.LogWarning($"Coroutine couldn't be started because the game object '{mb.name}' is inactive!"); return null; }
        var co = new Coroutine { owner = mb, routine = routine, method = method };
        coroutines.Add(co);
        Step(co);
        return co;
    }

    internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> match)
    {
        foreach (var co in coroutines) if (co.owner == (object)mb && !co.done && match(co)) co.done = true;
    }

    static void Step(Coroutine co)
    {
        if (co.done) return;
        if (!Alive(co.owner)) { co.done = true; return; }
        bool more;
        try { more = co.routine.MoveNext(); }
        catch (Exception e) { Debug.LogException(e); more = false; }
        if (co.done) return;
        if (!more)
        {
            co.done = true;
            var waiters = co.waiters.ToArray();
            co.waiters.Clear();
            foreach (var w in waiters) Step(w);
            return;
        }
        co.yieldFrame = frameCount;
        co.kind = 0;
        var current = co.routine.Current;
        if (current is IEnumerator nested) current = StartCoroutine(co.owner, nested, null);
        switch (current)
        {
            case WaitForSeconds w: co.kind = 1; co.resumeAt = time + w.seconds; break;
            case WaitForEndOfFrame _: co.kind = 2; endOfFrame.Add(co); break;
            case Coroutine inner when !inner.done: co.kind = 3; inner.waiters.Add(co); break;
        }
    }

    // ---- the frame ----
    internal static void RunFrame(float dt)
    {
        if (inFrame) throw new InvalidOperationException("Host.RunFrame called during a frame.");
        inFrame = true;
        frameCount++;
        Time.unscaledDeltaTime = dt;
        // deltaTime here is dt times timeScale with no cap. Unity limits it to
        // Time.maximumDeltaTime.
        Time.deltaTime = dt * Time.timeScale;
        time += Time.deltaTime;
        unscaledTime += dt;
        if (nextPress.HasValue) { mouseDown = true; Input.mousePosition = nextPress.Value; nextPress = null; }
        keysUp.UnionWith(nextKeysUp); nextKeysUp.Clear();
        try
        {
            while (startQueue.Count > 0)
            {
                var starting = startQueue.ToArray();
                startQueue.Clear();
                foreach (var mb in starting)
                    if (!mb.started && mb.onEnabled && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            }
            // Only Update is sent here. Unlike Unity, no FixedUpdate or LateUpdate is ever called.
            foreach (var mb in LiveBehaviours().ToArray())
                if (mb.onEnabled && mb.started && !mb.destroyed) Send(mb, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.yieldFrame < frameCount && (co.kind == 0 || co.kind == 1 && time >= co.resumeAt - 1e-5)) Step(co);
            foreach (var inv in invokes.Where(i => i.frame < frameCount && time >= i.due - 1e-5).OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Remove(inv)) continue;
                if (!inv.owner.destroyed && !inv.owner.go.IsPrefab) Send(inv.owner, inv.method);
            }
            var eof = endOfFrame.ToArray();
            endOfFrame.Clear();
            foreach (var co in eof) if (co.kind == 2) Step(co);
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingScene != null) LoadScene();
        }
        finally
        {
            mouseDown = false;
            keysUp.Clear();
            coroutines.RemoveAll(c => c.done);
            inFrame = false;
        }
    }

    static void LoadScene()
    {
        var name = pendingScene;
        pendingScene = null;
        if (!scenes.TryGetValue(name, out var build)) { Debug.LogError($"Scene '{name}' couldn't be loaded: no builder registered with Host.RegisterScene."); return; }
        foreach (var go in gameObjects.ToArray())
            if (!go.destroyed && !go.IsPrefab && go.transform.parentT == null) DestroyNow(go);
        Application.loadedLevelName = name;
        suspend++;
        try { build(); }
        catch (Exception e) { Debug.LogException(e); }
        finally { EndSuspend(); }
    }

    internal static void DestroyNow(Object o)
    {
        if (o.destroyed) return;
        if (o is GameObject go)
        {
            var all = new List<GameObject>();
            void Gather(GameObject g) { all.Add(g); foreach (var ch in g.transform.children) Gather(ch.gameObject); }
            Gather(go);
            bool quiet = go.IsPrefab;
            foreach (var g in all) foreach (var c in g.components.ToArray()) Disable(c, quiet);
            foreach (var g in all) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour m && m.awoken && !quiet) Send(m, "OnDestroy");
            foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; gameObjects.Remove(g); }
            go.transform.parentT?.children.Remove(go.transform);
        }
        else if (o is Component c)
        {
            if (c is Transform) { Debug.LogError("Destroying the Transform component is not allowed."); return; }
            bool quiet = c.go.IsPrefab;
            Disable(c, quiet);
            if (c is MonoBehaviour m && m.awoken && !quiet) Send(m, "OnDestroy");
            c.destroyed = true;
            c.go.components.Remove(c);
        }
        else o.destroyed = true;
        foreach (var co in coroutines) if (co.owner.destroyed) co.done = true;
        invokes.RemoveAll(i => i.owner.destroyed);
    }

    static void Disable(Component c, bool quiet)
    {
        if (c is Behaviour b && b.onEnabled)
        {
            b.onEnabled = false;
            if (b is MonoBehaviour m && !quiet) Send(m, "OnDisable");
        }
    }
}
