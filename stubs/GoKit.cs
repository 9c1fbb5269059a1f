// Stand-in for GoKit, the tween library: Go.to moves the named properties or fields of its target, linearly,
// from their values when the tween starts (after its delay) to the end values over the duration.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour {
    static Go instance;
    readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(object target, float duration, GoTweenConfig config) {
        if (instance == null) instance = new GameObject("GoKit").AddComponent<Go>();
        var tween = new GoTween(target, duration, config);
        instance.tweens.Add(tween);
        return tween;
    }

    public static void killAllTweensWithTarget(object target) {
        if (instance != null) instance.tweens.RemoveAll(tween => tween.target == target);
    }

    void Update() {
        foreach (var tween in tweens.ToArray()) {
            if (tween.Step(Time.deltaTime)) tweens.Remove(tween);
        }
    }
}

/// <summary>
/// Empty in this stub, whereas GoKit's AbstractGoTween holds the tween's state and its play, pause
/// and complete controls.
/// </summary>
public class AbstractGoTween {
}

public class GoTween : AbstractGoTween {
    internal readonly object target;
    readonly float duration;
    readonly GoTweenConfig config;
    float elapsed = 0;
    bool started;

    public GoTween(object target, float duration, GoTweenConfig config) {
        this.target = target;
        this.duration = duration;
        this.config = config;
    }

    // True once the tween is complete.
    internal bool Step(float deltaTime) {
        elapsed += deltaTime;
        if (elapsed < config.delay) return false;
        if (!started) {
            started = true;
            config.properties.ForEach(p => p.start = p.Get(target));
        }
        float t = Mathf.Clamp01((elapsed - config.delay) / duration);
        config.properties.ForEach(p => p.Set(target, p.lerp(p.start, p.end, t)));
        config.update?.Invoke(this);
        if (t < 1) return false;
        config.complete?.Invoke(this);
        return true;
    }
}

public class GoTweenConfig {
    internal class Property {
        public string name;
        public object start, end;
        public Func<object, object, float, object> lerp;

        public object Get(object target) {
            var property = target.GetType().GetProperty(name);
            return property != null ? property.GetValue(target) : target.GetType().GetField(name).GetValue(target);
        }

        public void Set(object target, object value) {
            var property = target.GetType().GetProperty(name);
            if (property != null) property.SetValue(target, value);
            else target.GetType().GetField(name).SetValue(target, value);
        }
    }

    internal readonly List<Property> properties = new List<Property>();
    internal float delay;
    internal Action<AbstractGoTween> complete, update;

    GoTweenConfig add(string name, object end, Func<object, object, float, object> lerp) {
        properties.Add(new Property { name = name, end = end, lerp = lerp });
        return this;
    }

    public GoTweenConfig floatProp(string name, float end) => add(name, end, (a, b, t) => Mathf.Lerp((float)a, (float)b, t));
    public GoTweenConfig intProp(string name, int end) => add(name, end, (a, b, t) => Mathf.RoundToInt(Mathf.Lerp((int)a, (int)b, t)));
    public GoTweenConfig colorProp(string name, Color end) => add(name, end, (a, b, t) => Color.Lerp((Color)a, (Color)b, t));
    public GoTweenConfig sizeDelta(Vector2 end) => add("sizeDelta", end, (a, b, t) => Vector2.Lerp((Vector2)a, (Vector2)b, t));

    public GoTweenConfig setDelay(float seconds) {
        delay = seconds;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> action) {
        complete = action;
        return this;
    }

    public GoTweenConfig onUpdate(Action<AbstractGoTween> action) {
        update = action;
        return this;
    }
}

/// <summary>
/// A path through nodes, as GoKit's spline solvers compute it.
/// </summary>
public abstract class AbstractGoSplineSolver {
    protected List<Vector3> _nodes;

    public abstract void closePath();
    public abstract Vector3 getPoint(float t);
    public abstract void drawGizmos();
}
