// Plain stand-in for the ads service: shows nothing, counts the interstitials it would show.
using System;

public static class Publi
{
    public static int shown;

    public static void ShowInterstitial()
    {
        shown++;
        Console.WriteLine("[ad] interstitial " + shown);
    }

    public static void ReloadInterstitial()
    {
        Console.WriteLine("[ad] reload");
    }
}
