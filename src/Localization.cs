using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts in the player's language, from Resources/&lt;language&gt;_loc.txt of 'key=text' lines.
/// </summary>
public static class Localization
{
    private static Dictionary<string, string> texts;

    /// <summary>
    /// The key itself where the table has no text for it.
    /// </summary>
    public static string Loc(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            var file = Resources.Load(Settings.Language + "_loc", typeof(TextAsset)) as TextAsset;
            foreach (var line in file.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int split = line.IndexOf('=');
                texts[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
