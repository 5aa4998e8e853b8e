/*
 * Maps a progress value onto an easing curve between two numbers, for tweening values and
 * positions. ease picks one formula by enum and passes fixed shape constants to the elastic and
 * back formulas; the vector overloads call it once per axis. Each formula computes start + (end -
 * start) * curve(amount). The linear, quad, cubic, quart, quint, sine and expo formulas first
 * clamp amount to 0..1, while the circle, elastic, back and bounce formulas use amount as given.
 * The class holds no fields, so calls share no state.
 */
using System;

using UnityEngine;

public static class EaseFunctions
{
    /// <summary>
    /// Each member has its own case in ease(EaseFunction, float, float, float); a value outside the
    /// enum reaches the default case there.
    /// </summary>
    public enum EaseFunction
    {
        LINEAR,
        EASEINQUAD,
        EASEOUTQUAD,
        EASEINOUTQUAD,
        EASEINCUBIC,
        EASEOUTCUBIC,
        EASEINOUTCUBIC,
        EASEINQUART,
        EASEOUTQUART,
        EASEINOUTQUART,
        EASEINQUINT,
        EASEOUTQUINT,
        EASEINOUTQUINT,
        EASEINSINE,
        EASEOUTSINE,
        EASEINOUTSINE,
        EASEINEXPONENTIAL,
        EASEOUTEXPONENTIAL,
        EASEINOUTEXPONENTIAL,
        EASEINCIRCLE,
        EASEOUTCIRCLE,
        EASEINOUTCIRCLE,
        EASEINELASTIC,
        EASEOUTELASTIC,
        EASEINOUTELASTIC,
        EASEINBACK,
        EASEOUTBACK,
        EASEINOUTBACK,
        EASEINBOUNCE,
        EASEOUTBOUNCE,
        EASEINOUTBOUNCE
    }

    /// <summary>
    /// Throws when the condition is false. The Helpers.Log call has no effect because Log has an
    /// empty body, so the exception is the only visible result.
    /// </summary>
    private static void assert(bool condition)
    {
        if (!condition)
        {
            Helpers.Log("Assert Failed!!");
            throw new Exception("Assert failed");
        }
    }

    /// <summary>
    /// The elastic family always receives period 0.3 and the back family overshoot 1.70158; call
    /// those methods directly for other values. An integer cast to EaseFunction that matches no
    /// member reaches default, where assert throws, so the initial result = end is never returned
    /// on that path.
    /// </summary>
    public static float ease(EaseFunction f, float start, float end, float amount)
    {
        float result = end;
        switch (f)
        {
            case EaseFunction.LINEAR:
                result = lerp(start, end, amount);
                break;
            case EaseFunction.EASEINQUAD:
                result = easeInQuad(start, end, amount);
                break;
            case EaseFunction.EASEOUTQUAD:
                result = easeOutQuad(start, end, amount);
                break;
            case EaseFunction.EASEINOUTQUAD:
                result = easeInOutQuad(start, end, amount);
                break;
            case EaseFunction.EASEINCUBIC:
                result = easeInCubic(start, end, amount);
                break;
            case EaseFunction.EASEOUTCUBIC:
                result = easeOutCubic(start, end, amount);
                break;
            case EaseFunction.EASEINOUTCUBIC:
                result = easeInOutCubic(start, end, amount);
                break;
            case EaseFunction.EASEINQUART:
                result = easeInQuart(start, end, amount);
                break;
            case EaseFunction.EASEOUTQUART:
                result = easeOutQuart(start, end, amount);
                break;
            case EaseFunction.EASEINOUTQUART:
                result = easeInOutQuart(start, end, amount);
                break;
            case EaseFunction.EASEINQUINT:
                result = easeInQuint(start, end, amount);
                break;
            case EaseFunction.EASEOUTQUINT:
                result = easeOutQuint(start, end, amount);
                break;
            case EaseFunction.EASEINOUTQUINT:
                result = easeInOutQuint(start, end, amount);
                break;
            case EaseFunction.EASEINSINE:
                result = easeInSine(start, end, amount);
                break;
            case EaseFunction.EASEOUTSINE:
                result = easeOutSine(start, end, amount);
                break;
            case EaseFunction.EASEINOUTSINE:
                result = easeInOutSine(start, end, amount);
                break;
            case EaseFunction.EASEINEXPONENTIAL:
                result = easeInExpo(start, end, amount);
                break;
            case EaseFunction.EASEOUTEXPONENTIAL:
                result = easeOutExpo(start, end, amount);
                break;
            case EaseFunction.EASEINOUTEXPONENTIAL:
                result = easeInOutExpo(start, end, amount);
                break;
            case EaseFunction.EASEINCIRCLE:
                result = easeInCirc(start, end, amount);
                break;
            case EaseFunction.EASEOUTCIRCLE:
                result = easeOutCirc(start, end, amount);
                break;
            case EaseFunction.EASEINOUTCIRCLE:
                result = easeInOutCirc(start, end, amount);
                break;
            case EaseFunction.EASEINELASTIC:
                result = easeInElastic(start, end, amount, .3f);
                break;
            case EaseFunction.EASEOUTELASTIC:
                result = easeOutElastic(start, end, amount, .3f);
                break;
            case EaseFunction.EASEINOUTELASTIC:
                result = easeInOutElastic(start, end, amount, .3f);
                break;
            case EaseFunction.EASEINBACK:
                result = easeInBack(start, end, amount, 1.70158f);
                break;
            case EaseFunction.EASEOUTBACK:
                result = easeOutBack(start, end, amount, 1.70158f);
                break;
            case EaseFunction.EASEINOUTBACK:
                result = easeInOutBack(start, end, amount, 1.70158f);
                break;
            case EaseFunction.EASEINBOUNCE:
                result = easeInBounce(start, end, amount);
                break;
            case EaseFunction.EASEOUTBOUNCE:
                result = easeOutBounce(start, end, amount);
                break;
            case EaseFunction.EASEINOUTBOUNCE:
                result = easeInOutBounce(start, end, amount);
                break;
            default:
                assert(false);
                break;
        }
        return result;
    }

    /// <summary>
    /// Bounds are inclusive: with min 0 and max 1, -0.2 gives 0, 1.3 gives 1 and 0.4 gives 0.4. A
    /// NaN value fails both comparisons and is returned unchanged.
    /// </summary>
    public static float clamp(float value, float min, float max)
    {
        assert(min <= max);

        if (value <= min)
        { return min; }

        if (value >= max)
        { return max; }

        return value;
    }

    /// <summary>
    /// Because amount is clamped, the result stays between start and end: start 10, end 20 and
    /// amount 0.25 give 12.5, and amount 1.5 gives 20.
    /// </summary>
    public static float lerp(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;
        return start + difference * amount;
    }

    public static float easeInQuad(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount = difference * amount * amount + start;

        return smoothAmount;
    }

    public static float easeOutQuad(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        // This equals difference * amount * (2 - amount), the quadratic mirrored so that it starts
        // fast. From 0 to 100, amount 0.5 gives 75.
        float smoothAmount = -difference * amount * amount + 2 * difference * amount + start;

        return smoothAmount;
    }

    public static float easeInOutQuad(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount;
        // The halves meet at amount 0.5 at start + difference / 2, with equal slope. Below that
        // point the curve is the in-quad over half the range. Above it, with x = amount - 0.5, it
        // is the out-quad over the upper half. From 0 to 100, amount 0.25 gives 12.5 and 0.75
        // gives 87.5.
        if (amount < .5f)
        {
            smoothAmount = 2.0f * difference * amount * amount + start;
        }
        else
        {
            float x = amount - .5f;
            smoothAmount = -2.0f * difference * x * x + 2 * difference * x + difference / 2.0f + start;
        }

        return smoothAmount;
    }

    public static float easeInCubic(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount = difference * Mathf.Pow(amount, 3) + start;

        return smoothAmount;
    }

    public static float easeOutCubic(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        // Shifting amount by -1 flips the cubic, so (amount - 1)^3 + 1 runs from 0 to 1. At 0.5
        // this is 0.875, so 0 to 100 gives 87.5.
        float smoothAmount = difference * (Mathf.Pow(amount - 1, 3) + 1) + start;

        return smoothAmount;
    }

    public static float easeInOutCubic(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount;
        // Doubling amount maps each half onto 0..1. The first half rises as (2a)^3 to half the
        // range, and the second half adds 2 to (2a - 2)^3 to climb the rest. From 0 to 100, amount
        // 0.25 gives 6.25 and 0.75 gives 93.75.
        if (2 * amount < 1)
        {
            smoothAmount = difference / 2.0f * Mathf.Pow(2 * amount, 3) + start;
        }
        else
        {
            smoothAmount = difference / 2.0f * (Mathf.Pow(2 * amount - 2, 3) + 2) + start;
        }

        return smoothAmount;
    }

    public static float easeInQuart(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount = difference * Mathf.Pow(amount, 4) + start;

        return smoothAmount;
    }

    public static float easeOutQuart(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        // The fourth power is never negative, so it is subtracted from 1 rather than added. At
        // 0.5, 1 - 0.0625 gives 93.75 for 0 to 100.
        float smoothAmount = -difference * (Mathf.Pow(amount - 1, 4) - 1) + start;

        return smoothAmount;
    }

    public static float easeInOutQuart(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount;
        if (2 * amount < 1)
        {
            smoothAmount = difference / 2.0f * Mathf.Pow(2 * amount, 4) + start;
        }
        else
        {
            // The halving matches easeInOutCubic, but the even power needs a sign flip. At amount
            // 1, -(0 - 2) gives two halves and lands on end.
            smoothAmount = -difference / 2.0f * (Mathf.Pow(2 * amount - 2, 4) - 2) + start;
        }

        return smoothAmount;
    }

    public static float easeInQuint(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount = difference * Mathf.Pow(amount, 5) + start;

        return smoothAmount;
    }

    public static float easeOutQuint(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount = difference * (Mathf.Pow(amount - 1, 5) + 1) + start;

        return smoothAmount;
    }

    public static float easeInOutQuint(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount;
        if (2 * amount < 1)
        {
            smoothAmount = difference / 2.0f * Mathf.Pow(2 * amount, 5) + start;
        }
        else
        {
            smoothAmount = difference / 2.0f * (Mathf.Pow(2 * amount - 2, 5) + 2) + start;
        }
        return smoothAmount;
    }

    public static float easeInSine(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        // 1 - cos(amount * π/2) runs from 0 to 1 along a quarter cosine wave and is flat at the
        // start.
        float smoothAmount = difference * (1 - Mathf.Cos(amount * (Mathf.PI / 2.0f))) + start;

        return smoothAmount;
    }

    public static float easeOutSine(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount = difference * Mathf.Sin(amount * (Mathf.PI / 2.0f)) + start;

        return smoothAmount;
    }

    public static float easeInOutSine(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        // A half cosine wave covers the whole range, so no branch is needed. Amount 0.5 gives
        // exactly the midpoint.
        float smoothAmount = difference / 2.0f * (1 - Mathf.Cos(amount * Mathf.PI)) + start;

        return smoothAmount;
    }

    public static float easeInExpo(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        // The factor is 1 at amount 1 but 2^-10 at amount 0, so 0 to 1024 yields 1 at the start
        // and 1024 at the end.
        float smoothAmount = difference * Mathf.Pow(2, 10 * (amount - 1)) + start;

        return smoothAmount;
    }

    public static float easeOutExpo(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        // At amount 0 the factor is 0, giving start. Amount 1 leaves 2^-10 of the change, so 0 to
        // 1024 gives 1023.
        float smoothAmount = difference * (-Mathf.Pow(2, -10 * amount) + 1) + start;

        return smoothAmount;
    }

    public static float easeInOutExpo(float start, float end, float amount)
    {
        amount = clamp(amount, 0, 1);
        float difference = end - start;

        float smoothAmount;
        // Both halves apply the exponential to 2 * amount - 1. Amount 0.5 takes the second branch
        // and gives the midpoint, and 0.25 gives 1/64 of the change.
        if (amount * 2 < 1)
        {
            smoothAmount = difference / 2.0f * Mathf.Pow(2, 10 * ((amount * 2) - 1)) + start;
        }
        else
        {
            smoothAmount = difference / 2.0f * (-Mathf.Pow(2, -10 * ((amount * 2) - 1)) + 2) + start;
        }

        return smoothAmount;
    }

    public static float easeInCirc(float start, float end, float amount)
    {
        // Amount is not clamped here, and assert rejects only negative values. Above 1 the square
        // root's argument turns negative, and Mathf.Sqrt returns NaN.
        assert(amount >= 0);
        float difference = end - start;

        float smoothAmount = difference * (1 - Mathf.Sqrt(1 - amount * amount)) + start;
        return smoothAmount;
    }

    public static float easeOutCirc(float start, float end, float amount)
    {
        assert(amount >= 0);
        float difference = end - start;

        // This is a quarter circle centred at amount 1: at 0.5, sqrt(0.75) ≈ 0.866, so 0 to 100
        // gives about 86.6.
        float smoothAmount = difference * Mathf.Sqrt(1 - (amount - 1) * (amount - 1)) + start;
        return smoothAmount;
    }

    public static float easeInOutCirc(float start, float end, float amount)
    {
        assert(amount >= 0);
        float difference = end - start;

        float smoothAmount;
        // Both halves are quarter circles on the doubled amount. At 0.5 the second branch gives
        // sqrt(0) + 1 halves, which is the midpoint, and at 1 it gives two halves, which is end.
        if (amount * 2 < 1)
        {
            smoothAmount = difference / 2.0f * (1 - Mathf.Sqrt(1 - amount * 2 * (amount * 2))) + start;
        }
        else
        {
            smoothAmount = difference / 2.0f * (Mathf.Sqrt(1 - (amount * 2 - 2) * (amount * 2 - 2)) + 1) + start;
        }

        return smoothAmount;
    }

    /// <summary>
    /// Amount is not clamped. Only exactly 0 and exactly 1 return start and end directly; every
    /// other value goes through the decaying sine.
    /// </summary>
    public static float easeInElastic(float start, float end, float amount, float period)
    {
        float time = amount;
        float startValue = start;
        float change = end - start;
        float duration = 1;

        float magnitudeOfChange = 0;
        float offset = period;

        if (time == 0) { return startValue; }

        if ((time = time / duration) == 1) { return startValue + change; }

        float s = 0;
        // When change is nonzero, magnitudeOfChange takes change with its sign, so Asin(change /
        // magnitudeOfChange) is Asin(1) and s becomes offset / 4. When change is zero,
        // magnitudeOfChange becomes 0.0001 and s stays 0, so the result stays within 0.0001 of
        // start.
        if (magnitudeOfChange < Mathf.Abs(change))
        {
            magnitudeOfChange = change;
            s = offset / 4;
        }

        if (magnitudeOfChange == 0)
        {
            magnitudeOfChange = 0.0001f;
        }
        else
        {
            s = (offset / (2 * Mathf.PI)) * Mathf.Asin(change / magnitudeOfChange);
        }

        // time = time - 1 runs inside Pow, and C# evaluates operands left to right, so the Sin
        // argument also sees the shifted time. With period 0.3, 0 to 100 at amount 0.5 gives -(100
        // * 2^-5 * sin(π/6)) = -1.5625, a dip below start.
        return -(magnitudeOfChange * Mathf.Pow(2, 10 * (time = time - 1)) * Mathf.Sin((time * duration - s) * (2 * Mathf.PI) / offset)) + startValue;
    }

    public static float easeOutElastic(float start, float end, float amount, float period)
    {
        float time = amount;
        float startValue = start;
        float change = end - start;
        float duration = 1;

        float offset = period;

        // Only amount exactly 1 is handled as a special case. At 0 the formula itself yields
        // start, because s = offset / 4 makes the sine -1, which cancels the added change.
        if ((time = time / duration) == 1)
        {
            return startValue + change;
        }

        float s = offset / 4;

        // At 0.5 with period 0.3, 0 to 100 gives 100 + 100 * 2^-5 * sin(5π/6) = 101.5625. This
        // overshoots end, and the overshoot decays toward end.
        return change * Mathf.Pow(2, -10 * time) * Mathf.Sin((time * duration - s) * (2 * Mathf.PI) / offset) + change + startValue;
    }

    public static float easeInOutElastic(float start, float end, float amount, float period)
    {
        float time = amount;
        float startValue = start;
        float change = end - start;
        float duration = 1;

        float offset = period;

        if (time == 0)
        {
            return startValue;
        }

        // time becomes twice the amount, so amount 1 maps to 2 and returns end, and the first
        // branch covers amounts below 0.5. At amount 0.5 the second branch's sine is -1, giving
        // start + change / 2.
        if ((time = time / (duration / 2)) == 2)
        {
            return startValue + change;
        }

        float s = offset / 4;

        if (time < 1)
        {
            return -.5f * (change * Mathf.Pow(2, 10 * (time = time - 1)) * Mathf.Sin((time * duration - s) * (2 * Mathf.PI) / offset)) + startValue;
        }

        return change * Mathf.Pow(2, -10 * (time = time - 1)) * Mathf.Sin((time * duration - s) * (2 * Mathf.PI) / offset) * .5f + change + startValue;
    }

    public static float easeInBack(float start, float end, float amount, float overshoot)
    {
        float difference = end - start;

        // overshoot sets how far the curve first moves away from end. With 1.70158, 0 to 100 at
        // 0.5 gives about -8.77, and amount 1 lands exactly on end.
        return difference * amount * amount * ((overshoot + 1) * amount - overshoot) + start;
    }

    public static float easeOutBack(float start, float end, float amount, float overshoot)
    {
        float difference = end - start;

        // This mirrors easeInBack around amount 1: 0 to 100 at 0.5 gives about 108.77, past end,
        // before settling at 100.
        return difference * ((amount - 1) * (amount - 1) * ((overshoot + 1) * (amount - 1) + overshoot) + 1) + start;
    }

    public static float easeInOutBack(float start, float end, float amount, float overshoot)
    {
        // Both parameters are local copies, so doubling amount and scaling overshoot by 1.525 (to
        // about 2.595 for the default) do not affect the caller. At amount 0.5 the second branch
        // gives exactly the midpoint.
        amount *= 2;
        overshoot *= 1.525f;

        float difference = end - start;

        if (amount < 1)
        {
            return difference / 2.0f * (amount * amount * ((overshoot + 1) * amount - overshoot)) + start;
        }

        amount -= 2;
        return difference / 2.0f * (amount * amount * ((overshoot + 1) * amount + overshoot) + 2) + start;
    }

    public static float easeOutBounce(float start, float end, float amount)
    {
        // The curve is built from four parabolas of the form 7.5625 * (amount - c)² + floor, where
        // 7.5625 is 2.75². Each parabola reaches 1 at both edges of its segment, and the floors
        // 0.75, 0.9375 and 0.984375 make each bounce lower than the one before.
        if (amount < (1 / 2.75f))
        {
            return (end - start) * (7.5625f * amount * amount) + start;
        }
        else if (amount < (2 / 2.75f))
        {
            // amount -= ... runs before the second multiply reads amount, so the shifted value is
            // what gets squared. From 0 to 100, amount 0.5 gives 7.5625 * (0.125/2.75)² + 0.75 =
            // 0.765625, that is 76.5625.
            return (end - start) * (7.5625f * (amount -= (1.5f / 2.75f)) * amount + .75f) + start;
        }
        else if (amount < (2.5f / 2.75f))
        {
            return (end - start) * (7.5625f * (amount -= (2.25f / 2.75f)) * amount + .9375f) + start;
        }
        else
        {
            return (end - start) * (7.5625f * (amount -= (2.625f / 2.75f)) * amount + .984375f) + start;
        }
    }

    public static float easeInBounce(float start, float end, float amount)
    {
        // The out-bounce is reflected in both time and value. At 0.5, 0 to 100 gives 100 - 76.5625
        // = 23.4375.
        return end - start - easeOutBounce(0, end - start, 1 - amount) + start;
    }

    public static float easeInOutBounce(float start, float end, float amount)
    {
        // The first half runs the in-bounce from start to the midpoint and the second runs the
        // out-bounce from the midpoint to end, each on the doubled amount.
        amount *= 2;
        float difference = end - start;

        if (amount < 1)
        {
            return easeInBounce(start, start + difference / 2.0f, amount);
        }
        return easeOutBounce(start + difference / 2.0f, end, amount - 1);
    }


    /// <summary>
    /// Each axis is eased separately with the same function and amount, so the elastic, back and
    /// bounce shapes apply per component.
    /// </summary>
    public static Vector3 ease(EaseFunction f, Vector3 start, Vector3 end, float amount)
    {
        Vector3 result;
        result.x = EaseFunctions.ease(f, start.x, end.x, amount);
        result.y = EaseFunctions.ease(f, start.y, end.y, amount);
        result.z = EaseFunctions.ease(f, start.z, end.z, amount);

        return result;
    }

    public static Vector2 ease(EaseFunction f, Vector2 start, Vector2 end, float amount)
    {
        Vector2 result;
        result.x = EaseFunctions.ease(f, start.x, end.x, amount);
        result.y = EaseFunctions.ease(f, start.y, end.y, amount);

        return result;
    }


};
