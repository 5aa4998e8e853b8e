/*
 * Fills the scenes in code: Boot registers BuildMap and BuildLevel with SceneManager under the
 * names StateManager loads, creates GameVariables and asks for the map. Each builder makes
 * GameObjects with the components the game's controllers expect. It fills their serialized fields
 * with Set, by field name through reflection. Template objects for the board's tiles are handed to
 * Engine.MakePrefab, so only their Instantiate copies take part in frames.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's scenes and prefabs would hold; the art is blank placeholder
/// Sprites named for what they show.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Ten nodes, as Levels holds ten descriptions, so each node's level number has one.
    /// </summary>
    public const int LevelCount = 10;

    /// <summary>
    /// Registers the scenes, makes the GameVariables object that is kept across them, and loads
    /// the map at the end of the next frame.
    /// </summary>
    public static void Boot()
    {
        // These names must match those passed to StateManager.LoadScene.
        SceneManager.Register("Map", BuildMap);
        SceneManager.Register("Level", BuildLevel);
        new GameObject("GameVariables", typeof(GameVariables));
        StateManager.Instance.LoadScene("Map");
    }

    public static void BuildMap()
    {
        var section = new GameObject("Section", typeof(MapSectionController));
        for (int n = 1; n <= LevelCount; n++)
        {
            var node = ui("Node_" + n, section, typeof(Image), typeof(Animation));
            // Nodes zigzag up the map: odd numbers at x -1, even at x 1, and y twice the number,
            // so Node_3 stands at (-1, 6).
            node.transform.localPosition = new Vector3(n % 2 == 0 ? 1f : -1f, 2f * n);
            var controller = node.AddComponent<LevelNodeController>();
            // Each name given to Set must be a field of LevelNodeController, as Set looks the
            // field up by that name.
            Set(controller, "numberUi", ui("Number", node, typeof(Text)).GetComponent<Text>());
            // Three Star and three EmptyStar images per node; Program.Show counts the active Star
            // children.
            Set(controller, "fullStars", images("Star", node));
            Set(controller, "emptyStars", images("EmptyStar", node));
            // The sprite names played, current and locked are what Program.Show prints for a node.
            Set(controller, "nodeImages", new Sprite[] { sprite("played"), sprite("current"), sprite("locked") });
            Set(controller, "textColors", new Color[] { Color.white, new Color(1f, 0.8f, 0f), new Color(0.5f, 0.5f, 0.5f) });
        }
        new GameObject("Marker", typeof(HoverOnCurrentNode));
        new GameObject("Daily", typeof(DailyBoard));
        var sound = new GameObject("Sound");
        // Off is the Sound object's only child, child 0, which Program.Show reads as the sound
        // state.
        Set(sound.AddComponent<AudioToggleController>(), "offOverlay", ui("Off", sound));
        new GameObject("LivesPopup", typeof(LivesPopupController), typeof(Animation));
    }

    public static void BuildLevel()
    {
        // Parts of the level are root objects with no parent, so the next scene load destroys them
        // unless they are kept.
        var board = new GameObject("Board", typeof(AudioSource)).AddComponent<Board>();
        Set(board, "wordUi", text("Word", null));
        Set(board, "wordPanel", ui("WordPanel", null).transform);
        Set(board, "movesUiText", text("Moves", null, typeof(Animation)));
        Set(board, "scoreUiText", text("Score", null, typeof(Animation)));
        var progress = ui("Progress", null, typeof(Slider));
        ((RectTransform)progress.transform).sizeDelta = new Vector2(300f, 20f);
        Set(board, "progressBar", progress.GetComponent<Slider>());
        Set(board, "stars", images("Star", progress));

        var combo = ui("Combo", null, typeof(Animation)).AddComponent<ComboController>();
        Set(combo, "text", text("ComboText", combo.gameObject));
        Set(combo, "slider", ui("ComboSlider", combo.gameObject, typeof(Slider)).GetComponent<Slider>());
        Set(board, "comboUi", combo);

        Set(board, "scoreManager", new GameObject("ScoreManager").AddComponent<ScoreManager>());
        // MessageController finds its Animation with GetComponent, so both sit on one object; the
        // texts are named Title and Text for Program.label.
        var message = ui("Message", null, typeof(Animation)).AddComponent<MessageController>();
        Set(message, "title", text("Title", message.gameObject));
        Set(message, "text", text("Text", message.gameObject));
        Set(board, "messageUi", message);
        // MoreMovesController also gets its Animation with GetComponent on its own object.
        Set(board, "moreMovesController", ui("MoreMoves", null, typeof(Animation)).AddComponent<MoreMovesController>());
        foreach (var clip in new string[] { "select", "unselect", "correct", "lose" })
        {
            // Each clip goes in the Board field of the same name, and the clip carries that name.
            Set(board, clip, new AudioClip { name = clip });
        }

        var tile = new GameObject("LetterTile", typeof(Collider2D));
        var letterTile = tile.AddComponent<LetterTile>();
        // Twenty-six sprites named a to z, in order, so index 0 is a.
        Set(letterTile, "letters", Enumerable.Range('a', 26).Select(c => sprite(((char)c).ToString())).ToArray());
        Set(letterTile, "backgroundSprite", child("Background", tile, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
        Set(letterTile, "letterSprite", child("Letter", tile, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
        Set(letterTile, "fireParticles", child("Fire", tile, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        Set(letterTile, "explosionParticles", child("Explosion", tile, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        child("Look", tile, typeof(Animation));
        Set(letterTile, "normalColor", Color.white);
        Set(letterTile, "selectedColor", new Color(1f, 0.9f, 0.4f));
        Set(letterTile, "acceptedColor", new Color(0.4f, 1f, 0.4f));
        Set(letterTile, "rejectedColor", new Color(1f, 0.4f, 0.4f));
        // MakePrefab takes the template out of the scene, so only the tiles the Board copies from
        // it are updated and shown.
        Set(board, "tilePrefab", Engine.MakePrefab(tile).transform);

        // A plain Tile with no letter, which Program.Show prints as *.
        Set(board, "blockerPrefab", Engine.MakePrefab(new GameObject("Blocker", typeof(Tile))).transform);
        var spacer = new GameObject("Spacer");
        // A HoleTile, which Program.Show prints as #.
        spacer.AddComponent<HoleTile>().Immovable = true;
        Set(board, "spacerPrefab", Engine.MakePrefab(spacer).transform);
        Set(board, "basePrefab", Engine.MakePrefab(new GameObject("Base", typeof(SpriteRenderer))).transform);
    }

    // What the scene file would hold for a serialized field.
    public static void Set(object target, string field, object value)
    {
        // GetField finds private fields of the target's own class only, not those of base classes;
        // an unknown name gives null, and SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static Sprite sprite(string name)
    {
        return new Sprite { name = name };
    }

    private static GameObject child(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        // A null parent leaves the object at the root of the scene.
        go.transform.SetParent(parent == null ? null : parent.transform);
        return go;
    }

    private static GameObject ui(string name, GameObject parent, params Type[] components)
    {
        // RectTransform is added ahead of the other components, so every UI object gets one.
        return child(name, parent, components.Prepend(typeof(RectTransform)).ToArray());
    }

    private static Text text(string name, GameObject parent, params Type[] components)
    {
        return ui(name, parent, components.Prepend(typeof(Text)).ToArray()).GetComponent<Text>();
    }

    private static Image[] images(string name, GameObject parent)
    {
        // Three same-named Image children of the parent, in creation order.
        return Enumerable.Range(0, 3).Select(i => ui(name, parent, typeof(Image)).GetComponent<Image>()).ToArray();
    }
}
