// Plain stand-in for the sign-in, leaderboards and achievements service: a local sign-in only.
using System;

public static class GCenter
{
    // Empty while signed out.
    public static string id = string.Empty;
    public static bool logged;
    public static bool ready = true;
    public static bool auto3_;

    public static void Toggle()
    {
        logged = !logged;
        id = logged ? "local-" + Environment.UserName : string.Empty;
        Console.WriteLine(logged ? "[gcenter] signed in as " + id : "[gcenter] signed out");
        // Lifts the veil Options raised before signing in.
        Interface.instance.flash.ShareVeil(false);
    }

    public static void ShowAchievements()
    {
        Console.WriteLine(logged ? "[gcenter] achievements" : "[gcenter] achievements: not signed in");
    }

    public static void ShowLeaderboard(int character)
    {
        Console.WriteLine("[gcenter] leaderboard " + character + (logged ? "" : ": not signed in"));
    }
}
