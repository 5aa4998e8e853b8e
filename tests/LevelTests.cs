using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void AWordAlongNeighbouringTilesIsScoredAndItsTilesReplaced()
    {
        StartLevel(30);
        var used = new[] { TileAt(0, 0), TileAt(1, 0), TileAt(2, 0) };

        Spell("cat");

        Assert.Equal("300", Label("Score"));
        Assert.Equal("29", Label("Moves"));
        Assert.Equal("CAT", Label("Word"));
        Assert.All(used, tile => Assert.True(tile == null));
        // Replacement is checked by the count of live tiles, and cell (0, 0) must hold a live tile
        // again.
        Assert.Equal(25, Object.FindObjectsOfType<LetterTile>().Count(tile => !tile.Dead));
        Assert.NotNull(TileAt(0, 0));
    }

    [Fact]
    public void ABoardTallerThanItIsWideTakesEachGeneratedLetterOnce()
    {
        Boot();
        Node(1).OnPressed();
        Variables.BoardHeight = 6;
        // The spacer grid is replaced with one of 6 by 5 to match the new height, and this happens
        // before the run that settles the tiles.
        Variables.Spacers = new bool[6, 5];
        Program.Run(Program.CommandTime);

        // Read column by column, cells (x, 5) and (x + 1, 0) would take the same letter.
        Assert.False(Enumerable.Range(0, 4).All(x => TileAt(x, 5).Letter == TileAt(x + 1, 0).Letter));
    }

    [Fact]
    public void NonWordsAndTwoLetterPathsAreRejectedAndUseNoMove()
    {
        StartLevel(30);

        Spell("xqz");
        Spell("at");
        // A tile that is not next to the last one is passed over: "c" then "t" is no word.
        TileAt(0, 1).Letter = 'c';
        TileAt(2, 1).Letter = 'a';
        TileAt(3, 1).Letter = 't';
        Assert.Null(Program.Command("drag 0,1 2,1 3,1"));

        Assert.Equal("0", Label("Score"));
        Assert.Equal("30", Label("Moves"));
        Assert.Equal(string.Empty, Label("Word"));
    }

    [Fact]
    public void AWordOfFiveLettersRaisesTheCombo()
    {
        StartLevel(30);

        Spell("cat");
        Spell("apple");

        // 300 for "cat" plus 1000 for "apple" gives 1300.
        Assert.Equal("1300", Label("Score"));
        Assert.True(Object.FindObjectOfType<ComboController>().IsActive);
        Assert.Equal("Combo x2", Label("ComboText"));
    }

    [Fact]
    public void OutOfMovesFiveMoreAreOfferedAndYesAddsThem()
    {
        StartLevel(1);

        Spell("cat");
        Assert.Equal("0", Label("Moves"));
        // With moves at zero, the more-moves panel plays "message_in", and the next drag scores
        // nothing, so the score stays at 300.
        Assert.Equal("message_in", Playing<MoreMovesController>());
        Spell("dog");
        Assert.Equal("300", Label("Score"));

        Assert.Null(Program.Command("yes"));
        // "yes" raises the moves from 0 to 5, so the next word leaves 4 and brings the score from
        // 300 to 600.
        Assert.Equal("5", Label("Moves"));
        Spell("dog");
        Assert.Equal("600", Label("Score"));
        Assert.Equal("4", Label("Moves"));
    }

    [Fact]
    public void DecliningEndsTheLevelSavesItsResultAndGoesBackToTheMap()
    {
        StartLevel(1);
        Spell("cat");
        // Without an ad ready, the map comes back all the same.
        UnityEngine.Advertisements.Advertisement.Ready = false;

        Assert.Null(Program.Command("no"));

        Assert.True(OnMap);
        LevelData.Level saved = Settings.LevelData.GetLevel(1);
        Assert.Equal(300, saved.Score);
        // A score of 300 earns no star here.
        Assert.Equal(0, saved.Stars);
        Assert.Equal("played", Node(1).GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Contains(UnityEngine.Analytics.Analytics.Events, e => e.name == "FinishLevel");
    }

    [Fact]
    public void AWinWithMovesLeftTurnsEachIntoFiveHundredPoints()
    {
        // The star thresholds are 300, 1000 and 2000. "cat" scores 300 and leaves 2 moves, each
        // worth 500, so the total is 300 + 2 × 500 = 1300, which reaches the second threshold and
        // gives 2 stars. The run of 2 seconds lets the level finish and return to the map.
        StartLevel(3, 300, 1000, 2000);

        Spell("cat");
        Program.Run(2f);

        Assert.True(OnMap);
        LevelData.Level saved = Settings.LevelData.GetLevel(1);
        Assert.Equal(1300, saved.Score);
        Assert.Equal(2, saved.Stars);
    }

    [Fact]
    public void TheDailyBoardIsPlayedButNotSaved()
    {
        Boot();
        Object.FindObjectOfType<DailyBoard>().OnDailyClicked();
        Variables.Moves = 1;
        Program.Run(Program.CommandTime);
        Assert.True(Variables.Daily);
        // The daily board runs as level 0, so after it nothing raises the highest saved level
        // above 0, and the FinishLevel event reports level 0.
        Assert.Equal(0, Variables.LevelNumber);

        Spell("cat");
        Assert.Null(Program.Command("no"));

        Assert.True(OnMap);
        Assert.Equal(0, Settings.LevelData.GetHighestLevel());
        Assert.Equal(0, UnityEngine.Analytics.Analytics.Events.Single(e => e.name == "FinishLevel").data["Level"]);
    }
}
