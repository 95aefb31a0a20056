// Stand-in for the Etcetera plugin for Android (local notifications): plain; it schedules nothing and prints the calls.
using System;

public static class EtceteraAndroid
{
    private static int _lastId;

    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText,
        string extraData, int requestCode)
    {
        _lastId++;
        Console.WriteLine("notification " + _lastId + " in " + secondsFromNow + " s: " + title + ": " + subtitle);
        return _lastId;
    }

    public static void cancelNotification(int notificationId)
    {
        Console.WriteLine("notification " + notificationId + " cancelled");
    }
}
