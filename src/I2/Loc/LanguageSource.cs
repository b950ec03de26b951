using System;

#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;


namespace I2.Loc
{
    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms };
    public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Object }
}
