// Stand-in for LeanTween: scale and rotate tweens with their easing curves, on the engine clock.
// A tween ends exactly on its target, then calls onComplete; cancel drops an object's tweens. Not LeanTween.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal Action<Vector3> apply;
    internal Func<float, float> ease = t => t;
    internal Action onComplete;

    public LTDescr setEaseLinear() { ease = t => t; return this; }
    public LTDescr setEaseInOutQuad() { ease = t => t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2; return this; }
    public LTDescr setEaseOutBounce() { ease = OutBounce; return this; }
    public LTDescr setEaseInBounce() { ease = t => 1 - OutBounce(1 - t); return this; }
    public LTDescr setEaseOutElastic() { ease = t => t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t) * MathF.Cos(t * 20.94f); return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    private static float OutBounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        Add(gameObject, gameObject.transform.localScale, to, time, v => gameObject.transform.localScale = v);

    /// <summary>Turns the object's Euler angles to the target, each the short way round.</summary>
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        var from = gameObject.transform.eulerAngles;
        to = new Vector3(Closest(from.x, to.x), Closest(from.y, to.y), Closest(from.z, to.z));
        return Add(gameObject, from, to, time, v => gameObject.transform.eulerAngles = v);
    }

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => t.target == gameObject);

    private static float Closest(float from, float to) => from + ((to - from) % 360 + 540) % 360 - 180;

    private static LTDescr Add(GameObject target, Vector3 from, Vector3 to, float time, Action<Vector3> apply)
    {
        var tween = new LTDescr { target = target, from = from, to = to, time = time, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    /// <summary>
    /// Runs only when the engine loop calls it with its frame time; LeanTween itself updates its
    /// tweens every frame from a component of its own.
    /// </summary>
    internal static void Step(float deltaTime)
    {
        foreach (var t in tweens.ToArray())
        {
            if (!tweens.Contains(t)) continue;
            if (!t.target) { tweens.Remove(t); continue; }
            t.elapsed += deltaTime;
            var done = t.elapsed >= t.time;
            Engine.Try(() => t.apply(done ? t.to : Vector3.LerpUnclamped(t.from, t.to, t.ease(t.elapsed / t.time))));
            if (!done) continue;
            tweens.Remove(t);
            if (t.onComplete != null) Engine.Try(() => t.onComplete());
        }
    }
}
