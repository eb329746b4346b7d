// Plain stand-in for the local notifications service: keeps one reminder, delivers nothing.
using System;

public static class NotifHH
{
    static bool scheduled;

    // A reminder is scheduled only while the notifications option is on.
    public static void CheckNotif(bool force)
    {
        bool want = Options.notifications.content;
        if (want == scheduled && !force)
            return;
        scheduled = want;
        Console.WriteLine(scheduled ? "[notif] reminder scheduled" : "[notif] reminder cancelled");
    }

    public static void ClearNotifs(bool all)
    {
        if (scheduled)
            Console.WriteLine("[notif] delivered notifications cleared");
    }
}
