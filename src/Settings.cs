using System;
using UnityEngine;

/// <summary>
/// The player's settings and progress, kept across runs in PlayerPrefs.
/// </summary>
public static class Settings
{
    public const int MaxLives = 5;
    private const double MinutesPerLife = 30;

    public static string Language
    {
        get
        {
            return "en";
        }
    }

    /// <summary>
    /// This is the free edition.
    /// </summary>
    public static bool ProVersion
    {
        get
        {
            return false;
        }
    }

    public static float Volume
    {
        get
        {
            return PlayerPrefs.GetFloat("Volume", 1f);
        }
        set
        {
            PlayerPrefs.SetFloat("Volume", value);
        }
    }

    /// <summary>
    /// A spent life comes back for each full 30 minutes since LastLiveUsed, up to MaxLives.
    /// </summary>
    public static int Lives
    {
        get
        {
            double regained = Math.Floor((DateTime.Now - LastLiveUsed).TotalMinutes / MinutesPerLife);
            return (int)Math.Min(MaxLives, PlayerPrefs.GetInt("Lives", MaxLives) + regained);
        }
        set
        {
            PlayerPrefs.SetInt("Lives", value);
        }
    }

    public static DateTime LastLiveUsed
    {
        get
        {
            return new DateTime(long.Parse(PlayerPrefs.GetString("LastLiveUsed", "0")));
        }
        set
        {
            PlayerPrefs.SetString("LastLiveUsed", value.Ticks.ToString());
        }
    }

    public static LevelData LevelData
    {
        get
        {
            return new LevelData(PlayerPrefs.GetString("LevelData", string.Empty));
        }
        set
        {
            PlayerPrefs.SetString("LevelData", value.ToString());
        }
    }
}
