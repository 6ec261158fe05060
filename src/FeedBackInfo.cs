/*
 * Holds the settings FeedBackManager.Deploy reads to fly currency icons, filled through chained
 * setters that each store one value and return the same object.
 */
using UnityEngine;

/// <summary>
/// What FeedBackManager flies: the currency, where the icons start, how fast, how much, how the
/// curve bends and how many icons carry the amount. Every setter returns the info for chaining.
/// </summary>
public class FeedBackInfo
{
    public enum FeedBackType
    {
        Cash,
        Gold
    }

    public FeedBackType Type;
    public Vector3 StartPosition;
    public int Speed;
    /// <summary>
    /// The amount is split over the icons. With LimitFeedback and LimitAmount 5, an Amount of 23
    /// gives 5 icons: the first pays 4 + 3 = 7 and the rest pay 4 each. An Amount of 0 spawns no
    /// icons.
    /// </summary>
    public ulong Amount;
    /// <summary>
    /// Deploy uses CurveOffsetX as is when this is set and negated otherwise; setCurveLeft can only
    /// set it, never clear it.
    /// </summary>
    public bool CurveLeft;
    public int CurveOffsetX;
    public int CurveOffsetY;
    /// <summary>
    /// Each icon starts at a random offset of up to ±Spread on x and y.
    /// </summary>
    public float Spread;
    public bool LimitFeedback;
    public int LimitAmount;
    /// <summary>
    /// Seconds Deploy waits after each icon.
    /// </summary>
    public float TimeBetweenDeploy;

    public FeedBackInfo setType(FeedBackType type)
    {
        Type = type;
        return this;
    }

    public FeedBackInfo setStartPosition(Vector3 position)
    {
        StartPosition = position;
        return this;
    }

    public FeedBackInfo setSpeed(int speed)
    {
        Speed = speed;
        return this;
    }

    public FeedBackInfo setAmount(ulong amount)
    {
        Amount = amount;
        return this;
    }

    public FeedBackInfo setCurveLeft()
    {
        CurveLeft = true;
        return this;
    }

    public FeedBackInfo setCurveOffsetX(int offset)
    {
        CurveOffsetX = offset;
        return this;
    }

    public FeedBackInfo setCurveOffsetY(int offset)
    {
        CurveOffsetY = offset;
        return this;
    }

    public FeedBackInfo setSpread(float spread)
    {
        Spread = spread;
        return this;
    }

    public FeedBackInfo setLimitFeedback(bool limit)
    {
        LimitFeedback = limit;
        return this;
    }

    public FeedBackInfo setLimitAmount(int amount)
    {
        LimitAmount = amount;
        return this;
    }

    public FeedBackInfo setTimeBetweenDeploy(float time)
    {
        TimeBetweenDeploy = time;
        return this;
    }
}
