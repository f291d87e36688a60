// Stand-in for the GoKit tween library: tweens position, scale and float properties over scaled
// time with linear easing, and calls the completion handlers at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GoEaseType { Linear, BackIn, BackOut, BounceOut, CubicIn }

public class AbstractGoTween
{
    public object target;
    public float duration, elapsed;
    internal readonly List<Action<float>> setters = new List<Action<float>>();
    internal readonly List<Action<AbstractGoTween>> completed = new List<Action<AbstractGoTween>>();
}

public class GoTween : AbstractGoTween
{
    public GoTween setOnCompleteHandler(Action<AbstractGoTween> handler)
    {
        completed.Add(handler);
        return this;
    }
}

public class GoTweenConfig
{
    internal Vector3? endPosition, endLocalPosition, endScale;
    internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
    internal Action<AbstractGoTween> done;

    public GoTweenConfig position(Vector3 end) { endPosition = end; return this; }
    public GoTweenConfig localPosition(Vector3 end) { endLocalPosition = end; return this; }
    public GoTweenConfig scale(Vector3 end) { endScale = end; return this; }
    public GoTweenConfig scale(float end) { return scale(Vector3.one * end); }
    public GoTweenConfig floatProp(string property, float end) { floats[property] = end; return this; }
    /// <summary>
    /// The ease type is dropped and the config is returned unchanged, so every tween here moves at
    /// a steady rate; GoKit itself shapes the motion by the chosen ease.
    /// </summary>
    public GoTweenConfig setEaseType(GoEaseType ease) { return this; }
    public GoTweenConfig onComplete(Action<AbstractGoTween> handler) { done = handler; return this; }
}

public static class Go
{
    static readonly List<GoTween> tweens = new List<GoTween>();

    static Go() { Engine.tickers.Add(Tick); }

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween { target = target, duration = duration };
        var t = target as Transform;
        if (config.endPosition.HasValue)
        {
            Vector3 a = t.position, b = config.endPosition.Value;
            tween.setters.Add(k => t.position = Vector3.Lerp(a, b, k));
        }
        if (config.endLocalPosition.HasValue)
        {
            Vector3 a = t.localPosition, b = config.endLocalPosition.Value;
            tween.setters.Add(k => t.localPosition = Vector3.Lerp(a, b, k));
        }
        if (config.endScale.HasValue)
        {
            Vector3 a = t.localScale, b = config.endScale.Value;
            tween.setters.Add(k => t.localScale = Vector3.Lerp(a, b, k));
        }
        foreach (var p in config.floats)
        {
            var prop = target.GetType().GetProperty(p.Key);
            var field = target.GetType().GetField(p.Key);
            float a = Convert.ToSingle(prop != null ? prop.GetValue(target) : field.GetValue(target)), b = p.Value;
            tween.setters.Add(k =>
            {
                if (prop != null) prop.SetValue(target, a + (b - a) * k);
                else field.SetValue(target, a + (b - a) * k);
            });
        }
        if (config.done != null) tween.completed.Add(config.done);
        tweens.Add(tween);
        return tween;
    }

    public static void killAllTweensWithTarget(object target) { tweens.RemoveAll(t => t.target == target); }

    static void Tick()
    {
        foreach (var tween in tweens.ToList())
        {
            if (!tweens.Contains(tween)) continue;
            var o = tween.target as UnityEngine.Object;
            if ((object)o != null && !o)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float k = tween.duration <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.duration);
            foreach (var set in tween.setters) set(k);
            if (k < 1) continue;
            tweens.Remove(tween);
            foreach (var handler in tween.completed) handler(tween);
        }
    }
}

public static class GoKitTweenExtensions
{
    public static GoTween localPositionTo(this Transform t, float duration, Vector3 end, bool isRelative = false)
    {
        return Go.to(t, duration, new GoTweenConfig().localPosition(isRelative ? t.localPosition + end : end));
    }

    public static GoTween scaleTo(this Transform t, float duration, Vector3 end)
    {
        return Go.to(t, duration, new GoTweenConfig().scale(end));
    }
}
