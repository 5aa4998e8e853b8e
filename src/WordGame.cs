using System;

/// <summary>
/// A game in the player's list, sorted by Helpers.CompareGames.
/// </summary>
public class WordGame
{
    public bool Finished { get; set; }

    public DateTime LastPlayedDate { get; set; }
}
