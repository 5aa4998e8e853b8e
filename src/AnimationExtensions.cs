/*
 * Lets a coroutine wait, at least one frame, until an Animation stops playing.
 */
using System.Collections;
using UnityEngine;

public static class AnimationExtensions
{
    public static IEnumerator WhilePlaying(this Animation animation)
    {
        do
        {
            yield return null;
        } while (animation.isPlaying);
    }
}
