/*
 * Drives the game from the console: Main boots the scenes, runs CommandTime seconds of frames and
 * prints the scene, then handles one input line at a time until the input ends or reads quit.
 * Command tells the map from a level by whether a Board exists. It acts through the scene's own
 * controllers, or through Input frame by frame, and lets CommandTime pass only when the command
 * went through. Show and its helpers read everything back from live objects: node sprites and
 * stars, tile positions, Text labels and Animation state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: runs the frame loop, feeds the pointer from the commands read on
/// standard input, and shows the scene as text after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// At 30 frames a second, Run(CommandTime) takes about 120 Engine steps; the float sum can add
    /// one more.
    /// </summary>
    public const float FrameTime = 1f / 30f;
    public const float CommandTime = 4f;

    public static void Main()
    {
        Console.WriteLine("Map: play N, daily, sound. Level: drag x,y x,y ..., yes, no. Both: an empty line waits, quit ends.");
        Scenes.Boot();
        // Boot only asks for the map, which is built inside one of these steps; before that, Show
        // finds neither nodes nor a Board and prints (loading).
        Run(CommandTime);
        Console.WriteLine(Show());
        string line;
        // A null line, at the end of input, ends the loop as quit does.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string answer = Command(line.Trim());
            // A null answer means the command was carried out, so the scene is printed instead.
            Console.WriteLine(answer ?? Show());
        }
    }

    /// <summary>
    /// Carries out a command and lets time pass; a command that can't be carried out changes
    /// nothing and gets a short answer instead.
    /// </summary>
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length == 0 ? string.Empty : words[0];
        // Map commands need no Board and level commands need one; a command of the wrong kind
        // falls through to the unknown-command answer.
        bool onLevel = UnityEngine.Object.FindObjectOfType<Board>() != null;
        int number;
        // An empty line only runs the frames below, so the scene can settle before it is shown.
        if (verb == string.Empty)
        {
        }
        else if (!onLevel && verb == "play" && words.Length == 2 && int.TryParse(words[1], out number))
        {
            // BuildMap names the nodes Node_1 to Node_10, so play 3 finds Node_3 and play 11 gets
            // the no-node answer.
            var node = UnityEngine.Object.FindObjectsOfType<LevelNodeController>().FirstOrDefault(n => n.name == "Node_" + number);
            if (node == null)
            {
                return "There is no node " + number + ".";
            }
            node.OnPressed();
        }
        else if (!onLevel && verb == "daily" && words.Length == 1)
        {
            UnityEngine.Object.FindObjectOfType<DailyBoard>().OnDailyClicked();
        }
        else if (!onLevel && verb == "sound" && words.Length == 1)
        {
            UnityEngine.Object.FindObjectOfType<AudioToggleController>().ToggleAudio();
        }
        else if (onLevel && verb == "drag" && words.Length > 1)
        {
            // Every cell is checked before any pointer input, so one bad cell leaves the board as
            // it was.
            var path = new List<Vector3>();
            foreach (string cell in words.Skip(1))
            {
                string[] xy = cell.Split(',');
                int x, y;
                Tile tile = null;
                if (xy.Length == 2 && int.TryParse(xy[0], out x) && int.TryParse(xy[1], out y))
                {
                    // Cells are those tiles() computes, x from 0 at the left and y from 0 at the
                    // bottom row Show prints; a hole, a blocker, or a falling or dead tile there
                    // is refused.
                    tile = tiles().FirstOrDefault(t => t.Key == (x, y) && t.Value is LetterTile).Value;
                }
                if (tile == null)
                {
                    return "There is no letter tile at " + cell + ".";
                }
                path.Add(tile.transform.position);
            }
            foreach (var position in path)
            {
                // One frame per cell with the pointer down, so the Board sees the drag reach each
                // tile in the given order.
                Input.SetPointer(position, true);
                Engine.Step(FrameTime);
            }
            // The release gets no step of its own; the first frame of Run below carries it.
            Input.SetPointer(path.Last(), false);
        }
        else if (onLevel && (verb == "yes" || verb == "no") && words.Length == 1)
        {
            var offer = UnityEngine.Object.FindObjectOfType<MoreMovesController>();
            // The offer can be answered only while its Animation shows it, as showing decides.
            if (!showing(offer))
            {
                return "No offer is showing.";
            }
            if (verb == "yes")
            {
                offer.OnYesPressed();
            }
            else
            {
                offer.OnNoPressed();
            }
        }
        else
        {
            return "Unknown command here: " + line;
        }
        Run(CommandTime);
        return null;
    }

    public static void Run(float seconds)
    {
        for (float time = 0f; time < seconds; time += FrameTime)
        {
            Engine.Step(FrameTime);
        }
    }

    /// <summary>
    /// The scene as text, read from the scene's own objects.
    /// </summary>
    public static string Show()
    {
        var text = new StringBuilder();
        var nodes = UnityEngine.Object.FindObjectsOfType<LevelNodeController>();
        if (nodes.Length > 0)
        {
            // The current node is the one whose local position lies within 0.01 of the marker's,
            // with the x and y differences summed.
            var marker = UnityEngine.Object.FindObjectOfType<HoverOnCurrentNode>().transform.localPosition;
            // Child 0 of the AudioToggleController's object is the Off overlay made in BuildMap;
            // while it is active, the sound is off.
            text.AppendLine("MAP   lives: " + Settings.Lives + "   sound: " + (UnityEngine.Object.FindObjectOfType<AudioToggleController>().transform.GetChild(0).gameObject.activeSelf ? "off" : "on"));
            foreach (var node in nodes)
            {
                // Each node has three Star images, so two active ones print as **-.
                var stars = children(node.transform).Count(c => c.name == "Star" && c.gameObject.activeSelf);
                var place = node.transform.localPosition;
                text.AppendLine(string.Format("  {0,-8} {1,-8} {2}{3}", node.name, node.GetComponent<Image>().sprite.name,
                    new string('*', stars).PadRight(3, '-'), Math.Abs(place.x - marker.x) + Math.Abs(place.y - marker.y) < 0.01f ? "   <- marker" : ""));
            }
            return text.ToString();
        }
        var board = UnityEngine.Object.FindObjectOfType<Board>();
        if (board == null)
        {
            return "(loading)";
        }
        var gameVariables = UnityEngine.Object.FindObjectOfType<GameVariables>();
        // Moves, score, word and combo are read from the Text objects of those names, not from the
        // Board.
        text.AppendLine((gameVariables.Daily ? "DAILY BOARD" : "LEVEL " + gameVariables.LevelNumber) + "   moves: " + label("Moves") + "   score: " + label("Score")
            + "   word: " + label("Word") + (UnityEngine.Object.FindObjectOfType<ComboController>().IsActive ? "   " + label("ComboText") : ""));
        var grid = tiles().ToDictionary(t => t.Key, t => t.Value);
        // Rows print from the top, y = BoardHeight - 1, down to 0, so the bottom line is row 0.
        for (int y = gameVariables.BoardHeight - 1; y >= 0; y--)
        {
            text.Append(string.Format("  {0} ", y));
            for (int x = 0; x < gameVariables.BoardWidth; x++)
            {
                Tile tile;
                // An empty or unsettled cell prints ., a letter tile its letter, a HoleTile #, and
                // any other tile *.
                text.Append(' ').Append(!grid.TryGetValue((x, y), out tile) ? '.' : tile is LetterTile ? ((LetterTile)tile).Letter : tile is HoleTile ? '#' : '*');
            }
            text.AppendLine();
        }
        text.AppendLine("     " + string.Join(" ", Enumerable.Range(0, gameVariables.BoardWidth)) + "   (# hole, * blocker)");
        if (showing(UnityEngine.Object.FindObjectOfType<MessageController>()))
        {
            text.AppendLine("  message: " + label("Title") + " " + label("Text"));
        }
        if (showing(UnityEngine.Object.FindObjectOfType<MoreMovesController>()))
        {
            text.AppendLine("  offer: five more moves? yes / no");
        }
        return text.ToString();
    }

    // The settled tiles of the board by their cells; tiles on their way down are between cells.
    private static IEnumerable<KeyValuePair<(int, int), Tile>> tiles()
    {
        var gameVariables = UnityEngine.Object.FindObjectOfType<GameVariables>();
        foreach (var tile in UnityEngine.Object.FindObjectsOfType<Tile>())
        {
            var local = tile.transform.localPosition;
            // Local positions are centred on the board, so with BoardWidth 5 a local x of 0.5
            // gives cell 3.
            float x = local.x + gameVariables.BoardWidth * 0.5f;
            float y = local.y + gameVariables.BoardHeight * 0.5f;
            bool dead = tile is LetterTile && ((LetterTile)tile).Dead;
            // A tile is listed only when both coordinates are within 0.01 of whole numbers and,
            // for a letter tile, when it is not Dead.
            if (!dead && Math.Abs(x - Math.Round(x)) < 0.01 && Math.Abs(y - Math.Round(y)) < 0.01)
            {
                yield return new KeyValuePair<(int, int), Tile>(((int)Math.Round(x), (int)Math.Round(y)), tile);
            }
        }
    }

    private static bool showing(Component component)
    {
        var animation = component.GetComponent<Animation>();
        // True while any clip plays, or after message_in has ended; once message_out ends, the
        // object counts as hidden.
        return animation.isPlaying || animation.clipName == "message_in";
    }

    private static string label(string name)
    {
        // First throws when no Text has that name, so the level scene must hold every label Show
        // asks for.
        return UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    }

    private static IEnumerable<Transform> children(Transform parent)
    {
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild);
    }
}
