using System;
using UnityEngine;

/// <summary>
/// The free gift: ready when its timer has run out; taking it starts the timer again.
/// </summary>
public static class GiftSystem
{
    private const int period = 4 * 3600;
    // Unix seconds when the next gift is ready; 0 means the first one is ready now.
    private static PrefInt nextGift = new PrefInt("gift_next", Pref.MergeType.Local, 0);

    public static bool hasReward
    {
        get { return DifSeconds() <= 0; }
    }

    private static int Now()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    // Seconds left until the gift is ready, 0 or less when ready.
    public static int DifSeconds()
    {
        return nextGift.content - Now();
    }

    public static string TimeLeftText()
    {
        TimeSpan left = TimeSpan.FromSeconds(Math.Max(0, DifSeconds()));
        return ((int)left.TotalHours).ToString("00") + ":" + left.Minutes.ToString("00") + ":" + left.Seconds.ToString("00");
    }

    public static void Collect()
    {
        nextGift.SetValue(Now() + period);
    }
}
