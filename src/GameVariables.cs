/*
 * Holds the settings of the level being played in a component that survives scene loads. Configure
 * copies a numbered level's description from Levels, ConfigureDaily copies the daily description,
 * and ReconfigureLevel repeats whichever one the Daily flag selects.
 */
using UnityEngine;

public class GameVariables : MonoBehaviour {

    public bool Daily = false;
    public int[] StarScores = new int[] { 15000, 25000, 40000 };
    public int Moves = 30;
    public float BlockerProbability = 0.05f;
    public int BoardWidth = 5;
    public int BoardHeight = 5;
    public int LevelNumber = 1;
    public bool[,] Spacers = new bool[5,5];

	// Use this for initialization
	void Awake ()
    {
        // Passing this keeps the component's game object alive across scene loads.
        DontDestroyOnLoad(this);
        for (int i = 0; i < BoardWidth; i++)
        {
            for (int j = 0; j < BoardHeight; j++)
            {
                Spacers[i, j] = false;
            }
        }
	}

    public void Configure(int levelNumber)
    {
        Levels.LevelDescription level = Levels.GetDescription(levelNumber);
        Daily = false;
        LevelNumber = levelNumber;
        BoardWidth = level.Width;
        BoardHeight = level.Height;
        Moves = level.Moves;
        // Array fields take the description's arrays by reference, so StarScores and Spacers share
        // storage with whatever Levels returned.
        StarScores = level.StarScores;
        BlockerProbability = level.BlockerChance;
        Spacers = level.Spacers;
    }

    public void ConfigureDaily()
    {
        Levels.LevelDescription level = Levels.GetDailyDescription();
        Daily = true;
        // A daily level is marked by Daily, not by LevelNumber; ReconfigureLevel checks only the
        // flag.
        LevelNumber = 0;
        BoardWidth = level.Width;
        BoardHeight = level.Height;
        Moves = level.Moves;
        StarScores = level.StarScores;
        BlockerProbability = level.BlockerChance;
        Spacers = level.Spacers;
    }

    public void ReconfigureLevel()
    {
        if (Daily)
        {
            ConfigureDaily();
        }
        else
        {
            Configure(LevelNumber);
        }
    }
}
