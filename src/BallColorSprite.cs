using System;
using UnityEngine;

/// <summary>
/// Serializable pair linking one BallColor to one Sprite for Unity to store.
/// </summary>
[Serializable]
public struct BallColorSprite
{
    public BallColor color;
    public Sprite sprite;
}
