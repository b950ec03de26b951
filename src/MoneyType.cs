using System;

/// <summary>
/// Serializable money kinds: Virtual, Real and Free, numbered 0 to 2.
/// </summary>
[Serializable]
public enum MoneyType
{
    Virtual = 0,
    Real = 1,
    Free = 2
}
