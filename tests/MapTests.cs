/*
 * Tests for the level map. Each test seeds saved results through Settings.LevelData or the lives
 * fields, calls Boot to bring up the map, and then checks node sprites, active stars, the marker
 * position and what pressing a node does. The two private helpers read a node's state: one counts
 * its active Star children and the other returns its Image sprite name. The lives test never calls
 * Boot, because it only reads Settings.Lives after setting LastLiveUsed. The last test calls
 * Engine.Reset and boots a second time to check that the volume is kept.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MapTests : GameTest
{
    /// <summary>
    /// Only children that are both named Star and active themselves are counted, so a hidden Star
    /// child under the node counts as zero.
    /// </summary>
    private static int stars(LevelNodeController node)
    {
        return Enumerable.Range(0, node.transform.childCount).Select(node.transform.GetChild)
            .Count(child => child.name == "Star" && child.gameObject.activeSelf);
    }

    private static string state(LevelNodeController node)
    {
        return node.GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void NodesShowTheSavedResultsAndTheMarkerMovesToTheNextLevel()
    {
        // Each line is level,score,stars, so levels 1 and 2 are saved with 2 and 1 stars, level 3
        // is expected as the current node and level 4 as locked.
        Settings.LevelData = new LevelData("1,30000,2\n2,16000,1\n");

        Boot();

        Assert.Equal(new[] { "played", "played", "current", "locked" }, Enumerable.Range(1, 4).Select(n => state(Node(n))));
        Assert.Equal(new[] { 2, 1, 0 }, Enumerable.Range(1, 3).Select(n => stars(Node(n))));
        var marker = Object.FindObjectOfType<HoverOnCurrentNode>().transform.localPosition;
        // Each axis is compared to three decimal places against node 3, the first level without a
        // saved result.
        Assert.Equal(Node(3).transform.localPosition.y, marker.y, 3);
        Assert.Equal(Node(3).transform.localPosition.x, marker.x, 3);
    }

    [Fact]
    public void WithEveryLevelPlayedTheMarkerStandsOnTheLast()
    {
        // One line is built per level, each with 3 stars, so every level has a result and the
        // marker is expected on node LevelCount.
        Settings.LevelData = new LevelData(string.Concat(Enumerable.Range(1, Scenes.LevelCount).Select(n => n + ",40000,3\n")));

        Boot();

        var marker = Object.FindObjectOfType<HoverOnCurrentNode>().transform.localPosition;
        Assert.Equal(Node(Scenes.LevelCount).transform.localPosition.y, marker.y, 3);
    }

    [Fact]
    public void PressingTheCurrentNodeSpendsALifeAndStartsItsLevel()
    {
        Settings.LevelData = new LevelData("1,30000,2\n2,16000,1\n");
        Boot();

        Node(3).OnPressed();
        // The program runs for 1f after the press so that the life is spent and the level has
        // loaded before the checks.
        Program.Run(1f);

        // Lives start at 5, as the locked-node test shows, so one press leaves 4 and stamps
        // LastLiveUsed with the current time.
        Assert.Equal(4, Settings.Lives);
        Assert.True(DateTime.Now - Settings.LastLiveUsed < TimeSpan.FromMinutes(1));
        Assert.Equal(3, Variables.LevelNumber);
        // The Moves label shows level 3's move count of 29, the same value
        // GameVariables.Configure(3) gives in RuleTests.
        Assert.Equal("29", Label("Moves"));
        // Level 3 has a hole in the middle of the board.
        var hole = Object.FindObjectOfType<HoleTile>().transform.localPosition;
        Assert.Equal((-0.5f, -0.5f), (hole.x, hole.y));
    }

    [Fact]
    public void ALockedNodeDoesNothingAndWithoutLivesThePopupShows()
    {
        Boot();

        // With nothing saved, node 2 is locked, so the press leaves the map showing and the lives
        // at 5.
        Node(2).OnPressed();
        Program.Run(1f);
        Assert.True(OnMap);
        Assert.Equal(5, Settings.Lives);

        // LastLiveUsed is set to now so that no life has come back yet; with zero lives, even the
        // playable node 1 only plays the popup's message_in clip.
        Settings.Lives = 0;
        Settings.LastLiveUsed = DateTime.Now;
        Node(1).OnPressed();
        Program.Run(1f);
        Assert.True(OnMap);
        Assert.Equal("message_in", Playing<LivesPopupController>());
    }

    [Fact]
    public void ALifeComesBackForEachFullHalfHour()
    {
        Settings.Lives = 0;
        // At 29 minutes no full half hour has passed, and at 61 minutes two have; after 10 hours
        // the count stops at 5 instead of reaching 20.
        Settings.LastLiveUsed = DateTime.Now.AddMinutes(-29);
        Assert.Equal(0, Settings.Lives);
        Settings.LastLiveUsed = DateTime.Now.AddMinutes(-61);
        Assert.Equal(2, Settings.Lives);
        Settings.LastLiveUsed = DateTime.Now.AddHours(-10);
        Assert.Equal(5, Settings.Lives);
    }

    [Fact]
    public void TheSoundToggleIsKeptAfterARestart()
    {
        Boot();

        Object.FindObjectOfType<AudioToggleController>().ToggleAudio();
        Assert.Equal(0f, Settings.Volume);

        Engine.Reset();
        // PlayerPrefs.Path is assigned its own value before the second Boot, and the checks then
        // expect the muted volume to have been kept.
        PlayerPrefs.Path = PlayerPrefs.Path;
        Boot();
        var toggle = Object.FindObjectOfType<AudioToggleController>();
        // After the restart, the first child is active while the volume is 0, and toggling back to
        // 1f hides it again.
        Assert.True(toggle.transform.GetChild(0).gameObject.activeSelf);
        toggle.ToggleAudio();
        Assert.Equal(1f, Settings.Volume);
        Assert.False(toggle.transform.GetChild(0).gameObject.activeSelf);
    }
}
