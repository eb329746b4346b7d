// Plain stand-in for the analytics service: sends nothing, prints the events it would send.
using System;

public static class AnalyticsUn
{
    static float seconds;
    static int minutes;
    static DateTime lastDay;

    public static void Share(int pet, int location)
    {
        Console.WriteLine("[analytics] share pet " + pet + " location " + location);
    }

    public static void SendGameAnalytics(string name, int value)
    {
        Console.WriteLine("[analytics] " + name + " " + value);
    }

    // Once per calendar day.
    public static void CheckDaily()
    {
        if (lastDay == DateTime.Today)
            return;
        lastDay = DateTime.Today;
        Console.WriteLine("[analytics] daily " + lastDay.ToString("yyyy-MM-dd"));
    }

    // Called every frame; reports each whole minute of play.
    public static void CheckMinutes(float deltaTime)
    {
        seconds += deltaTime;
        if (seconds < 60f)
            return;
        seconds -= 60f;
        minutes++;
        Console.WriteLine("[analytics] minutes " + minutes);
    }

    public static void LeftApplication()
    {
        Console.WriteLine("[analytics] left application");
    }

    public static void ReturnedApplication()
    {
        Console.WriteLine("[analytics] returned application");
    }
}
