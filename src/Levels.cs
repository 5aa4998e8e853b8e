using System;

/// <summary>
/// The levels of the map, and the daily board.
/// </summary>
public static class Levels
{
    public class LevelDescription
    {
        public int Width = 5;
        public int Height = 5;
        public int Moves;
        public int[] StarScores;
        public float BlockerChance;
        /// <summary>
        /// Indexed [y, x]: true where a hole stands.
        /// </summary>
        public bool[,] Spacers;
    }

    private static readonly LevelDescription[] levels = new LevelDescription[]
    {
        level(30, 15000, 25000, 40000, 0.05f),
        level(30, 16000, 27000, 42000, 0.05f),
        level(29, 17000, 28000, 44000, 0.06f, 2, 2),
        level(28, 18000, 30000, 46000, 0.07f),
        level(28, 19000, 31000, 48000, 0.08f, 0, 0, 4, 0),
        level(27, 20000, 33000, 50000, 0.09f),
        level(26, 21000, 34000, 52000, 0.1f, 1, 2, 3, 2),
        level(26, 22000, 36000, 54000, 0.11f),
        level(25, 23000, 37000, 56000, 0.12f, 0, 4, 4, 4),
        level(24, 25000, 40000, 60000, 0.15f, 2, 1, 2, 3)
    };

    /// <summary>
    /// holes: the x and y of each hole, one after the other.
    /// </summary>
    private static LevelDescription level(int moves, int oneStar, int twoStars, int threeStars, float blockerChance, params int[] holes)
    {
        var description = new LevelDescription();
        description.Moves = moves;
        description.StarScores = new int[] { oneStar, twoStars, threeStars };
        description.BlockerChance = blockerChance;
        description.Spacers = new bool[description.Height, description.Width];
        for (int i = 0; i < holes.Length; i += 2)
        {
            description.Spacers[holes[i + 1], holes[i]] = true;
        }
        return description;
    }

    /// <summary>
    /// Levels are numbered from 1.
    /// </summary>
    public static LevelDescription GetDescription(int levelNumber)
    {
        return levels[levelNumber - 1];
    }

    /// <summary>
    /// One of the levels' boards, chosen by today's date, so the same all day.
    /// </summary>
    public static LevelDescription GetDailyDescription()
    {
        return levels[(int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay % levels.Length)];
    }
}
