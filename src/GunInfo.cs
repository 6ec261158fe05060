/*
 * Inspector data: each gun stat is a min, max and commander boost.
 */
using System;

[Serializable]
public class Range
{
    public float CommanderBoost;
    public float Max;
    public float Min;
}

[Serializable]
public class GunInfo
{
    public Range Damage;
    public Range Range;
    public Range FireRate;
}
