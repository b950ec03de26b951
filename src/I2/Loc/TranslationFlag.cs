/*
 * Byte flags marking auto-translation; AutoTranslated_All at 255 sets every bit of the byte.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace I2.Loc
{
/// <summary>
///  Translation Flags.
/// </summary>
public enum TranslationFlag : byte
{
    AutoTranslated_Normal = 1,
    AutoTranslated_Touch = 2,
    AutoTranslated_All = 255
}
}
