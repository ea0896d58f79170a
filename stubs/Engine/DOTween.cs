// Stands in for DOTween (DG.Tweening), the tweening plug-in: tweens and sequences that the player's frames advance.
// Eases are linear; a sequence can pause inside its own callback and go on at Play.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public delegate void TweenCallback();

/// <summary>
/// Only two eases and one rotate mode exist here, while DOTween defines many more of each.
/// </summary>
public enum Ease { Linear, InOutExpo }

public enum RotateMode { Fast }

public class Tween
{
    internal float duration, elapsed, from, to;
    internal bool paused, started, relative;
    internal object id;
    internal Func<float> getter;
    internal Action<float> setter;
    internal TweenCallback onComplete;

    internal virtual bool Step(ref float dt)
    {
        if (paused)
        {
            dt = 0;
            return false;
        }
        if (!started && getter != null)
        {
            from = getter();
            if (relative) to += from;
        }
        started = true;
        elapsed += dt;
        dt = Math.Max(0, elapsed - duration);
        setter?.Invoke(from + (to - from) * (duration <= 0 ? 1 : Math.Min(1, elapsed / duration)));
        if (elapsed < duration - 1e-4f) return false;
        onComplete?.Invoke();
        return true;
    }
}

public class Tweener : Tween { }

public class Sequence : Tween
{
    readonly List<Tween> steps = new List<Tween>();
    int index;

    public Sequence Append(Tween tween)
    {
        DOTween.active.Remove(tween);
        steps.Add(tween);
        return this;
    }

    public Sequence AppendInterval(float interval) => Append(new Tween { duration = interval });

    public Sequence AppendCallback(TweenCallback callback) => Append(new Tween { onComplete = callback });

    internal override bool Step(ref float dt)
    {
        for (; !paused && index < steps.Count; index++)
            if (!steps[index].Step(ref dt)) return false;
        if (paused)
        {
            dt = 0;
            return false;
        }
        onComplete?.Invoke();
        return true;
    }
}

public static class DOTween
{
    internal static readonly List<Tween> active = new List<Tween>();

    public static Sequence Sequence()
    {
        Sequence sequence = new Sequence();
        active.Add(sequence);
        return sequence;
    }

    public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
    {
        Tweener tween = new Tweener { getter = getter, setter = setter, to = endValue, duration = duration };
        active.Add(tween);
        return tween;
    }

    internal static void Update(float dt)
    {
        foreach (Tween tween in active.ToArray())
        {
            float left = dt;
            try
            {
                if (!tween.Step(ref left)) continue;
            }
            catch (Exception e) { Console.Error.WriteLine(e); }
            active.Remove(tween);
        }
    }
}

public static class TweenSettingsExtensions
{
    public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
    public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
    public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
    public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    public static T Play<T>(this T t) where T : Tween { t.paused = false; return t; }
    public static T Pause<T>(this T t) where T : Tween { t.paused = true; return t; }
}

/// <summary>
/// DORotate here turns only localEulerAngles.z, while DOTween's DORotate turns the world rotation
/// on every axis; DOLocalMoveX behaves as in DOTween.
/// </summary>
public static class ShortcutExtensions
{
    public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
        DOTween.To(() => t.localPosition.x, x => t.localPosition.x = x, endValue, duration);

    /// <summary>About z, the one axis that the 2D scripts turn.</summary>
    public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
        DOTween.To(() => t.localEulerAngles.z, z => t.localEulerAngles.z = z, endValue.z, duration);
}
