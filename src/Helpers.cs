/*
 * Static utilities: minute:second formatting, an ordering for saved word games, calls into the
 * Android activity, and a Log method. Log has an empty body, so every call to it produces no
 * output.
 */
using UnityEngine;

public static class Helpers
{
    public static string Version = "1.0";
    public static string ChangeLog = string.Empty;

    public static string TimeFromSeconds(double seconds)
    {
        var t = System.TimeSpan.FromSeconds(seconds);
        // TimeSpan.Minutes is only the minutes component, so hours are dropped: 90 seconds gives
        // "1:30", and 3725 seconds (1:02:05) gives "2:05".
        return t.Minutes.ToString("0") + ":" + t.Seconds.ToString("00");
    }

    /// <summary>
    /// Sorts games in this way:
    /// 1. Active games, by last played date
    /// 2. Finished games, by last played date
    /// </summary>
    public static int CompareGames(WordGame left, WordGame right)
    {
        if (left.Finished && right.Finished)
        {
            // Comparing right to left reverses the natural order, so the more recent date sorts
            // first.
            return right.LastPlayedDate.CompareTo(left.LastPlayedDate);
        }

        if (left.Finished)
        {
            return 1;
        }

        if (right.Finished)
        {
            return -1;
        }

        return right.LastPlayedDate.CompareTo(left.LastPlayedDate);
    }

    public static void NativeCall(string method, params object[] arguments)
    {
        // In the editor the call returns before creating any Java object.
        if (Application.isEditor)
        {
            return;
        }

        // Settings.ProVersion selects which activity class is used. The method is then invoked on
        // that class's static currentActivity, without arguments when arguments is null or empty.
        var clazz = new AndroidJavaClass(Settings.ProVersion ? "com.gallevik.WordShufflePro.WordShuffleActivity" : "com.gallevik.WordShuffle.WordShuffleActivity");
        var currentActivity = clazz.GetStatic<AndroidJavaObject>("currentActivity");
        if (arguments != null && arguments.Length > 0)
        {
            currentActivity.Call(method, arguments);
        }
        else
        {
            currentActivity.Call(method);
        }
    }

    public static T NativeCall<T>(string method)
    {
        if (Application.isEditor)
        {
            // In the editor, callers receive default(T), for example 0, false or null.
            return default(T);
        }

        var clazz = new AndroidJavaClass(Settings.ProVersion ? "com.gallevik.WordShufflePro.WordShuffleActivity" : "com.gallevik.WordShuffle.WordShuffleActivity");
        var currentActivity = clazz.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity.Call<T>(method);
    }

    public static void Log(string text)
    {
    }

    public static bool IsWebplayer()
    {
        return false;
    }
}
