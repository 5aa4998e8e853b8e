using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one shared state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and a clean saved game kept away from the player's.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        string saved = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json");
        File.Delete(saved);
        PlayerPrefs.Path = saved;
        typeof(LevelData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UnityEngine.Analytics.Analytics.Events.Clear();
        AndroidJavaObject.Calls.Clear();
        UnityEngine.Advertisements.Advertisement.Ready = true;
        UnityEngine.Random.InitState(7);
    }

    protected static GameVariables Variables
    {
        get { return Object.FindObjectOfType<GameVariables>(); }
    }

    protected static bool OnMap
    {
        get { return Object.FindObjectOfType<Board>() == null && Object.FindObjectOfType<LevelNodeController>() != null; }
    }

    /// <summary>Starts the program and runs until the map stands.</summary>
    protected static void Boot()
    {
        Scenes.Boot();
        Program.Run(2.5f);
    }

    protected static LevelNodeController Node(int number)
    {
        return Object.FindObjectsOfType<LevelNodeController>().Single(node => node.name == "Node_" + number);
    }

    /// <summary>Level 1 from the map, with these moves and no blockers, its tiles settled.</summary>
    protected static void StartLevel(int moves, params int[] starScores)
    {
        Boot();
        Node(1).OnPressed();
        Variables.Moves = moves;
        Variables.BlockerProbability = 0f;
        if (starScores.Length > 0)
        {
            Variables.StarScores = starScores;
        }
        Program.Run(Program.CommandTime);
    }

    protected static LetterTile TileAt(int x, int y)
    {
        return Object.FindObjectsOfType<LetterTile>().Single(tile => !tile.Dead && tile.X == x && tile.Y == y);
    }

    /// <summary>Writes the word on the tiles of row y from column 0, and drags along them.</summary>
    protected static void Spell(string word, int y = 0)
    {
        string path = "drag";
        for (int x = 0; x < word.Length; x++)
        {
            TileAt(x, y).Letter = word[x];
            path += " " + x + "," + y;
        }
        Assert.Null(Program.Command(path));
    }

    protected static string Label(string name)
    {
        return Object.FindObjectsOfType<Text>().Single(text => text.name == name).text;
    }

    protected static string Playing<T>() where T : Component
    {
        return Object.FindObjectOfType<T>().GetComponent<Animation>().clipName;
    }
}
