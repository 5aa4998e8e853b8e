using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a title and a text, holds them a moment and hides them again, then calls back.
/// </summary>
public class MessageController : MonoBehaviour
{
    public enum Type
    {
        Goal,
        Win,
        Lose
    };

    [SerializeField]
    private Text title;

    [SerializeField]
    private Text text;

    private const float HoldTime = 1.5f;

    /// <summary>
    /// The title is the type's text in Localization; callback may be null.
    /// </summary>
    public void Show(Type type, string message, Action callback)
    {
        title.text = Localization.Loc(type.ToString());
        text.text = message;
        StartCoroutine(show(callback));
    }

    private IEnumerator show(Action callback)
    {
        Animation animation = GetComponent<Animation>();
        animation.Play("message_in");
        yield return animation.WhilePlaying();
        yield return new WaitForSeconds(HoldTime);
        animation.Play("message_out");
        yield return animation.WhilePlaying();
        if (callback != null)
        {
            callback();
        }
    }
}
