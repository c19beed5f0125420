// Stand-in for the Interpolate easing helper that FanWind calls: Ease(EaseType) gives an easing
// function of (start, distance, elapsed time, duration); EaseOutExpo is the real curve.
using System;

public static class Interpolate
{
    public enum EaseType { Linear, EaseOutExpo }
    public delegate float Function(float start, float distance, float elapsedTime, float duration);

    public static Function Ease(EaseType type)
    {
        if (type == EaseType.EaseOutExpo) return EaseOutExpo;
        return Linear;
    }

    static float Linear(float start, float distance, float elapsedTime, float duration)
    {
        if (elapsedTime > duration) elapsedTime = duration;
        return distance * (elapsedTime / duration) + start;
    }

    static float EaseOutExpo(float start, float distance, float elapsedTime, float duration)
    {
        if (elapsedTime > duration) elapsedTime = duration;
        return distance * (float)(1 - Math.Pow(2, -10 * elapsedTime / duration)) + start;
    }
}
