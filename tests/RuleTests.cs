/*
 * Tests game rules without loading the map: parsing and merging of saved level results, the board
 * generator's letters, shuffle and word lookup, level and daily setup of GameVariables, the
 * Helpers utilities, the easing curves and the generic popup. Most tests build their objects
 * directly instead of calling Boot. The popup test creates bare GameObjects and wires them into
 * GenericPopup's fields with Scenes.Set. Native calls are checked through AndroidJavaObject.Calls,
 * which records each call's method name, arguments and class name in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void LevelDataParsesSavesAndKeepsTheBetterResult()
    {
        // Input has two lines of level,score,stars, and a trailing newline is optional, but
        // ToString writes one after every line; the total score is 15000 + 30000 = 45000.
        var data = new LevelData("1,15000,2\n2,30000,3");
        Assert.Equal(2, data.GetHighestLevel());
        Assert.Equal(45000, data.GetTotalScore());
        Assert.Equal(3, data.GetLevel(2).Stars);
        Assert.Equal("1,15000,2\n2,30000,3\n", data.ToString());
        // A non-numeric score throws FormatException, and a level listed twice throws
        // ArgumentException.
        Assert.Throws<FormatException>(() => new LevelData("1,x,2"));
        Assert.Throws<ArgumentException>(() => new LevelData("1,1,1\n1,2,2"));

        // Values written through LevelData.Instance are read back from Settings.LevelData. After
        // 20000 with 2 stars, 25000 with 1 star does not replace it; 26000 with 2 does, and 10000
        // with 3 does not, so score and stars stay from one saved attempt.
        LevelData.Instance.SetLevel(1, 20000, 2);
        LevelData.Instance.SetLevel(1, 25000, 1);
        Assert.Equal(20000, Settings.LevelData.GetLevel(1).Score);
        LevelData.Instance.SetLevel(1, 26000, 2);
        LevelData.Instance.SetLevel(1, 10000, 3);
        Assert.Equal(26000, Settings.LevelData.GetLevel(1).Score);
        Assert.Equal(2, Settings.LevelData.GetLevel(1).Stars);
    }

    [Fact]
    public void TheBoardGeneratorFillsTheBoardWithLettersAndKnowsWords()
    {
        // A 5 by 5 board for the en word list gives 25 letters, each lower-case from a to z.
        var generator = new BoardGenerator("en", 5, 5);
        List<char> board;

        generator.Generate(out board);

        Assert.Equal(25, board.Count);
        Assert.All(board, letter => Assert.InRange(letter, 'a', 'z'));
        Assert.True(generator.IsWord("apple"));
        Assert.False(generator.IsWord("xqz"));

        // The letters are shuffled evenly: the first letter of the words lands on every cell.
        generator.dictionary = Enumerable.Repeat("abcdefghijklmnoprstuvwxyz", 10000).ToList();
        // The word has 25 letters with a single 'a', and board.IndexOf finds its first cell; over
        // 500 boards an even spread averages 20 per cell, and the test accepts 5 to 40.
        var cellsOfA = new int[25];
        for (int i = 0; i < 500; i++)
        {
            generator.Generate(out board);
            cellsOfA[board.IndexOf('a')]++;
        }
        Assert.All(cellsOfA, count => Assert.InRange(count, 5, 40));

        // The word list is in ordinal order, where "bär" comes after "bor".
        generator.dictionary = new List<string> { "bar", "bor", "bär" };
        Assert.True(generator.IsWord("bär"));
    }

    [Fact]
    public void GameVariablesTakeTheLevelOrTheDailyBoard()
    {
        // GameVariables is added as a component on a new GameObject; ReconfigureLevel restores
        // level 3's 29 moves after Moves was set to 1.
        var variables = new GameObject("GameVariables", typeof(GameVariables)).GetComponent<GameVariables>();

        variables.Configure(3);
        variables.Moves = 1;
        variables.ReconfigureLevel();
        Assert.False(variables.Daily);
        Assert.Equal(3, variables.LevelNumber);
        Assert.Equal(29, variables.Moves);
        Assert.Equal(new[] { 17000, 28000, 44000 }, variables.StarScores);
        // Spacers[2, 2] is the middle cell of level 3's 5 by 5 grid, where the map test finds a
        // HoleTile.
        Assert.True(variables.Spacers[2, 2]);

        // The daily board reports level number 0 and takes its move count from
        // Levels.GetDailyDescription.
        variables.ConfigureDaily();
        variables.Moves = 1;
        variables.ReconfigureLevel();
        Assert.True(variables.Daily);
        Assert.Equal(0, variables.LevelNumber);
        Assert.Equal(Levels.GetDailyDescription().Moves, variables.Moves);
    }

    [Fact]
    public void HelpersFormatTimeSortGamesAndCallThePhone()
    {
        // 3725 seconds is 1 hour, 2 minutes and 5 seconds, and the expected text keeps only the
        // minutes and seconds, giving 2:05.
        Assert.Equal("2:05", Helpers.TimeFromSeconds(3725));

        var now = DateTime.Now;
        var games = new List<WordGame>
        {
            new WordGame { Finished = true, LastPlayedDate = now.AddDays(-2) },
            new WordGame { Finished = false, LastPlayedDate = now.AddDays(-3) },
            new WordGame { Finished = true, LastPlayedDate = now },
            new WordGame { Finished = false, LastPlayedDate = now.AddDays(-1) }
        };
        // CompareGames puts unfinished games first and sorts each group newest first, so the order
        // by day is -1, -3, then 0, -2.
        games.Sort(Helpers.CompareGames);
        Assert.Equal(new[] { -1, -3, 0, -2 }, games.Select(game => (int)Math.Round((game.LastPlayedDate - now).TotalDays)));

        // NativeCall records every call in order, with or without extra arguments, and the typed
        // overload returns 0 for count.
        Helpers.NativeCall("share", "text", 2);
        Helpers.NativeCall("rate");
        Assert.Equal(0, Helpers.NativeCall<int>("count"));
        Assert.Equal(new[] { "share", "rate", "count" }, AndroidJavaObject.Calls.Select(call => call.methodName));
        Assert.Equal(new object[] { "text", 2 }, AndroidJavaObject.Calls[0].args);
        // A call made without extra arguments records an empty args array.
        Assert.Empty(AndroidJavaObject.Calls[1].args);
        // The free edition's activity.
        Assert.DoesNotContain("Pro", AndroidJavaObject.Calls[0].className);
    }

    [Fact]
    public void EaseFunctionsRunFromStartToEnd()
    {
        foreach (EaseFunctions.EaseFunction curve in Enum.GetValues(typeof(EaseFunctions.EaseFunction)))
        {
            // Every curve in the enum must give 10 at t=0 and 20 at t=1, checked to one decimal
            // place.
            Assert.Equal(10f, EaseFunctions.ease(curve, 10f, 20f, 0f), 1);
            Assert.Equal(20f, EaseFunctions.ease(curve, 10f, 20f, 1f), 1);
        }
        Assert.Equal(12.5f, EaseFunctions.lerp(10f, 20f, 0.25f));
        // At t=0.5 from 0 to 100, easeInQuad gives 100 × 0.25 = 25 and easeOutQuad gives 75.
        Assert.Equal(25f, EaseFunctions.easeInQuad(0f, 100f, 0.5f));
        Assert.Equal(75f, EaseFunctions.easeOutQuad(0f, 100f, 0.5f));
        // A t of 3 still yields 20, not 40, so lerp does not go past its end value.
        Assert.Equal(20f, EaseFunctions.lerp(10f, 20f, 3f));
        // clamp called with 0.5, 1 and 0 throws, and so does ease for an undefined curve value
        // such as 99.
        Assert.Throws<Exception>(() => EaseFunctions.clamp(0.5f, 1f, 0f));
        Assert.Throws<Exception>(() => EaseFunctions.ease((EaseFunctions.EaseFunction)99, 0f, 1f, 0.5f));
    }

    [Fact]
    public void GenericPopupIsConfiguredByMessageAndCallsBack()
    {
        var popup = new GameObject("Popup", typeof(Animation)).AddComponent<GenericPopup>();
        var title = new GameObject("Title", typeof(Text)).GetComponent<Text>();
        var message = new GameObject("Message", typeof(Text)).GetComponent<Text>();
        var one = new GameObject("One");
        var two = new GameObject("Two");
        // Scenes.Set fills the popup's title, mainText, oneButtonGroup and twoButtonGroup fields,
        // which Configure then uses.
        Scenes.Set(popup, "title", title);
        Scenes.Set(popup, "mainText", message);
        Scenes.Set(popup, "oneButtonGroup", one);
        Scenes.Set(popup, "twoButtonGroup", two);

        // Configure is reached through SendMessage with a dictionary. The title key Win becomes
        // Well done!, the unknown message key is shown as written, and TwoButtons shows the
        // two-button group while hiding the other.
        popup.SendMessage("Configure", new Dictionary<string, string> { { "title", "Win" }, { "message", "no_such_key" }, { "buttons", "TwoButtons" } });
        Assert.Equal("Well done!", title.text);
        Assert.Equal("no_such_key", message.text);
        Assert.True(two.activeSelf);
        Assert.False(one.activeSelf);

        // Without a buttons entry, the one-button group is shown, and an unknown buttons value
        // throws ArgumentException.
        popup.SendMessage("Configure", new Dictionary<string, string> { { "title", "Lose" }, { "message", "Goal" } });
        Assert.True(one.activeSelf);
        Assert.False(two.activeSelf);
        Assert.Throws<ArgumentException>(() => popup.SendMessage("Configure", new Dictionary<string, string> { { "title", "t" }, { "message", "m" }, { "buttons", "ThreeButtons" } }));

        var pressed = new List<string>();
        popup.onOkPressed = () => pressed.Add("ok");
        popup.onCancelPressed = () => pressed.Add("cancel");
        // Both presses run their callbacks in order, and the popup's Animation is left with
        // popup_exit as its clip.
        popup.OnOkPressed();
        popup.OnCancelPressed();
        Assert.Equal(new[] { "ok", "cancel" }, pressed);
        Assert.Equal("popup_exit", popup.GetComponent<Animation>().clipName);
    }
}
