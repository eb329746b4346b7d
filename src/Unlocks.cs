using System.Collections.Generic;

/// <summary>
/// Pets waiting to be shown on the unlock screen after a round.
/// </summary>
public static class Unlocks
{
    public static List<int> pending = new List<int>();
}
