// Replacement for GoKit (outside code): tweens of position, localPosition, scale and named float members, run each frame by a hidden behaviour.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only five ease types, where GoKit offers many more.
/// </summary>
public enum GoEaseType { Linear, CubicIn, BackIn, BackOut, BounceOut }

public static class Go
{
    static GoKitRunner runner;

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        if (runner == null)
            runner = new GameObject("GoKit").AddComponent<GoKitRunner>();
        runner.added.Add(tween);
        return tween;
    }

    public static void killAllTweensWithTarget(object target)
    {
        if (runner == null) return;
        Predicate<GoTween> kill = t =>
        {
            if (t.target != target) return false;
            t.dead = true;
            return true;
        };
        runner.tweens.RemoveAll(kill);
        runner.added.RemoveAll(kill);
    }

    internal static float Ease(GoEaseType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case GoEaseType.CubicIn: return t * t * t;
            case GoEaseType.BackIn: return t * t * ((s + 1f) * t - s);
            case GoEaseType.BackOut: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            case GoEaseType.BounceOut:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            default: return t;
        }
    }

    // Advances the tweens by Time.deltaTime; tweens added during an update start on the next one.
    class GoKitRunner : MonoBehaviour
    {
        internal readonly List<GoTween> tweens = new List<GoTween>(), added = new List<GoTween>();

        void Update()
        {
            tweens.AddRange(added);
            added.Clear();
            foreach (var tween in tweens.ToArray())
            {
                if (tween.dead) continue;
                var obj = tween.target as UnityEngine.Object;
                if (!ReferenceEquals(obj, null) && obj == null) tween.dead = true;
                else if (tween.Advance(Time.deltaTime)) tween.Complete();
            }
            tweens.RemoveAll(t => t.dead);
        }
    }
}

public class GoTweenConfig
{
    // Each property, given the target, reads its start value and returns the setter of an eased fraction (0 start, 1 end).
    internal readonly List<Func<object, Action<float>>> properties = new List<Func<object, Action<float>>>();
    internal GoEaseType easeType = GoEaseType.Linear;
    internal Action<AbstractGoTween> onCompleteAction;

    GoTweenConfig Vector(Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 end, bool isRelative)
    {
        properties.Add(o =>
        {
            var t = (Transform)o;
            Vector3 start = get(t), delta = (isRelative ? start + end : end) - start;
            return k => set(t, start + delta * k);
        });
        return this;
    }

    public GoTweenConfig position(Vector3 end, bool isRelative = false)
    {
        return Vector(t => t.position, (t, v) => t.position = v, end, isRelative);
    }

    public GoTweenConfig localPosition(Vector3 end, bool isRelative = false)
    {
        return Vector(t => t.localPosition, (t, v) => t.localPosition = v, end, isRelative);
    }

    public GoTweenConfig scale(Vector3 end, bool isRelative = false)
    {
        return Vector(t => t.localScale, (t, v) => t.localScale = v, end, isRelative);
    }

    public GoTweenConfig scale(float end, bool isRelative = false)
    {
        return scale(new Vector3(end, end, end), isRelative);
    }

    public GoTweenConfig floatProp(string propertyName, float end, bool isRelative = false)
    {
        properties.Add(o =>
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = o.GetType(); type != null; type = type.BaseType)
            {
                PropertyInfo p = type.GetProperty(propertyName, flags);
                FieldInfo f = p == null ? type.GetField(propertyName, flags) : null;
                if (p == null && f == null) continue;
                float start = Convert.ToSingle(p != null ? p.GetValue(o, null) : f.GetValue(o));
                float delta = (isRelative ? start + end : end) - start;
                if (p != null) return k => p.SetValue(o, start + delta * k, null);
                return k => f.SetValue(o, start + delta * k);
            }
            throw new ArgumentException("GoKit: no float property or field '" + propertyName + "' on " + o.GetType().Name);
        });
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteAction = onComplete;
        return this;
    }
}

public abstract class AbstractGoTween
{
    internal Action<AbstractGoTween> onCompleteHandler;

    public AbstractGoTween setOnCompleteHandler(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }
}

public class GoTween : AbstractGoTween
{
    public readonly object target;
    readonly float duration;
    readonly GoTweenConfig config;
    readonly List<Action<float>> setters;
    float elapsed;
    internal bool dead;

    internal GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
        setters = config.properties.ConvertAll(p => p(target));
    }

    // Sets the values for the time passed; true once the end values are set.
    internal bool Advance(float dt)
    {
        elapsed += dt;
        bool done = elapsed >= duration;
        float k = done ? 1f : Go.Ease(config.easeType, elapsed / duration);
        foreach (var set in setters) set(k);
        return done;
    }

    internal void Complete()
    {
        dead = true;
        if (config.onCompleteAction != null) config.onCompleteAction(this);
        if (onCompleteHandler != null) onCompleteHandler(this);
    }
}

public static class GoKitTweenExtensions
{
    public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        return Go.to(self, duration, new GoTweenConfig().scale(endValue, isRelative));
    }

    public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        return Go.to(self, duration, new GoTweenConfig().localPosition(endValue, isRelative));
    }
}
