// Stand-in for the Unity engine: Transform/RectTransform, Camera, 2D colliders and physics queries, renderers, audio, Animator, Canvas.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>Position is plain: world position = parent's world position + localPosition (scale and rotation of parents ignored).</summary>
public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal readonly List<Transform> children = new();
    internal Vector3 localPos, localScaleV = Vector3.one;
    Quaternion localRot = Quaternion.identity;

    public bool hasChanged { get; set; } = true;
    public Vector3 localPosition { get => localPos; set { localPos = value; hasChanged = true; } }
    public Vector3 position
    {
        get => parentT == null ? localPos : parentT.position + localPos;
        set => localPosition = parentT == null ? value : value - parentT.position;
    }
    public Vector3 localScale { get => localScaleV; set { localScaleV = value; hasChanged = true; } }
    public Vector3 lossyScale => parentT == null ? localScaleV : Vector3.Scale(parentT.lossyScale, localScaleV);
    public Quaternion localRotation { get => localRot; set { localRot = value; hasChanged = true; } }
    /// <summary>
    /// In this stub, rotation is just the local rotation. In Unity, rotation is the world rotation,
    /// combined with the parents' rotations.
    /// </summary>
    public Quaternion rotation { get => localRot; set => localRotation = value; }

    public Transform parent { get => parentT; set => SetParent(value, true); }
    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays)
    {
        var world = position;
        SetParentRaw(p);
        if (worldPositionStays) position = world;
        hasChanged = true;
        Engine.Refresh(gameObject);
    }
    internal void SetParentRaw(Transform p)
    {
        for (var t = p; t != null; t = t.parentT) if (t == (object)this) throw new InvalidOperationException("A transform can't be its own ancestor.");
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public void SetAsFirstSibling() { if (parentT != null) { parentT.children.Remove(this); parentT.children.Insert(0, this); } }
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

/// <summary>Every GameObject carries one. rect is a plain rect of sizeDelta around the pivot (centre).</summary>
public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100, 100);
    public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
    public void GetWorldCorners(Vector3[] corners)
    {
        // The corners here ignore the transform's rotation. In Unity, they turn with it.
        var s = lossyScale; var p = position;
        float hx = sizeDelta.x / 2 * Math.Abs(s.x), hy = sizeDelta.y / 2 * Math.Abs(s.y);
        corners[0] = new Vector3(p.x - hx, p.y - hy, p.z);
        corners[1] = new Vector3(p.x - hx, p.y + hy, p.z);
        corners[2] = new Vector3(p.x + hx, p.y + hy, p.z);
        corners[3] = new Vector3(p.x + hx, p.y - hy, p.z);
    }
}

/// <summary>
/// This stub's Camera.main ignores tags and returns any enabled camera. Unity returns only an
/// enabled camera tagged MainCamera.
/// </summary>
public class Camera : Behaviour
{
    /// <summary>The first live, enabled camera.</summary>
    public static Camera main => Engine.gameObjects.Where(g => !g.destroyed && !g.IsPrefab)
        .SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(c => c.onEnabled && !c.destroyed);
    /// <summary>Screen and world coordinates are the same here.</summary>
    public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, 0), Vector3.forward);
}

public class Collider2D : Behaviour
{
    public Vector2 offset;
    internal virtual bool Overlaps(Vector2 point, float radius) => false;
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
    internal override bool Overlaps(Vector2 point, float r)
    {
        var s = transform.lossyScale;
        var center = (Vector2)transform.position + offset;
        return (center - point).magnitude <= radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) + r;
    }
}

public static class Physics2D
{
    /// <summary>Enabled colliders of live active objects whose shape overlaps the circle.</summary>
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
        Engine.gameObjects.Where(g => !g.destroyed && !g.IsPrefab && g.activeInHierarchy).SelectMany(g => g.components)
            .OfType<Collider2D>().Where(c => c.onEnabled && !c.destroyed && c.Overlaps(point, radius)).ToArray();
}

public class Renderer : Component
{
    public bool enabled = true;
    /// <summary>A unit box at the object's position.</summary>
    public Bounds bounds => new Bounds(transform.position, Vector3.one);
}

public class SpriteRenderer : Renderer
{
    public Sprite sprite;
    public Color color = Color.white;
}

public class Sprite : Object
{
    public Sprite() { }
    public Sprite(string name) { this.name = name; }
}

public class AudioClip : Object
{
    public AudioClip() { }
    public AudioClip(string name) { this.name = name; }
}

/// <summary>Holds its state; no sound is made.</summary>
public class AudioSource : Behaviour
{
    float vol = 1;
    public AudioClip clip;
    public float pitch = 1;
    public bool mute, loop, ignoreListenerVolume;
    public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
    public bool isPlaying { get; private set; }
    /// <summary>
    /// In this stub, isPlaying stays true after Play until Stop is called, even for a clip that
    /// does not loop. In Unity, it turns false when the clip ends.
    /// </summary>
    public void Play() => isPlaying = clip != null;
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip) { }
    public void PlayOneShot(AudioClip clip, float volumeScale) { }
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
}

public static class AudioListener
{
    public static bool pause { get; set; }
    public static float volume { get; set; } = 1;
}

/// <summary>Holds the last state played and the bool parameters; nothing is animated.</summary>
public class Animator : Behaviour
{
    [NonSerialized] readonly Dictionary<string, bool> bools = new();
    public string playedState { get; private set; }
    public void Play(string stateName) => playedState = stateName;
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
}

public class Canvas : Behaviour { }
