/*
 * Stores each played level's best score and star count, read from and written as text with one
 * "level,score,stars" line per level. Instance lazily takes its object from Settings.LevelData,
 * and SetLevel hands it back there after every call. ToString emits the same line format the
 * constructor parses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class LevelData
{
    public struct Level
    {
        public int Score { get; set; }

        public int Stars { get; set; }

        public Level(int score, int stars)
            : this()
        {
            this.Score = score;
            this.Stars = stars;
        }

        public override string ToString()
        {
            return "" + Score + "," + Stars;
        }
    }

    public Dictionary<int, Level> levels;

    public LevelData(string data)
    {
        // The line "3,1200,2" becomes levels[3] = (1200, 2), and empty lines are skipped. A
        // repeated level number makes ToDictionary throw ArgumentException, and non-numeric fields
        // throw FormatException.
        levels = data.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
            .Select((part) => part.Split(new char[] { ',' }))
            .ToDictionary(split => int.Parse(split[0]), split => new Level(int.Parse(split[1]), int.Parse(split[2])));
        Helpers.Log(this.ToString());
        Helpers.Log(levels.Count.ToString());
    }
    private static LevelData instance;
    public static LevelData Instance
    {
        get
        {
            if (instance == null)
            {
                // The first non-null value from Settings is cached; a null result is read again on
                // the next access.
                instance = Settings.LevelData;
            }
            return instance;
        }
    }

    public override string ToString()
    {
        var result = string.Empty;
        foreach (var entry in levels)
        {
            result += "" + entry.Key + "," + entry.Value.ToString() + "\n";
        }
        return result;
    }

    public bool HasPlayed(int levelNumber)
    {
        return levels.ContainsKey(levelNumber);
    }

    public Level GetLevel(int levelNumber)
    {
        // Throws KeyNotFoundException for an unplayed level; check with HasPlayed first.
        return levels[levelNumber];
    }

    public int GetHighestLevel()
    {
        // Returns the number of entries, which equals the highest level number only when levels
        // 1..n are all present: played levels {1, 2, 4} give 3.
        return levels.Count;
    }

    public int GetTotalScore()
    {
        var total = 0;
        levels.Values.ToList().ForEach(item => total += item.Score);
        return total;
    }

    public void SetLevel(int levelNumber, int score, int stars)
    {
        if (!HasPlayed(levelNumber))
        {
            levels[levelNumber] = new Level(score, stars);
        }
        else
        {
            Level previousLevel = levels[levelNumber];
            // A replay wins only with a strictly higher score and no fewer stars: with (1000, 2)
            // stored, (1200, 1) is ignored and (1200, 2) replaces it.
            if (previousLevel.Score < score && previousLevel.Stars <= stars)
            {
                previousLevel.Score = score;
                previousLevel.Stars = stars;
                // Level is a struct, so the modified copy must be written back into the
                // dictionary.
                levels[levelNumber] = previousLevel;
            }
        }
        // Save runs even when the stored result was kept.
        this.Save();
    }

    private void Save()
    {
        Settings.LevelData = Instance;
    }
}
