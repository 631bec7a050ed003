// Stand-in for the LeanTween asset's global LeanTween and LTDescr classes: tweens of scale, alpha,
// colour (of the object's Graphic) and local position, run by UnityEngine.Host.Frame on the game clock.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    // Removes the object's tweens without calling their onComplete.
    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => ReferenceEquals(t.go, gameObject));
    public static void cancel(RectTransform rectTransform) => cancel(rectTransform.gameObject);

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        Add(gameObject, time, () => V(gameObject.transform.localScale), v => gameObject.transform.localScale = new Vector3(v[0], v[1], v[2]), V(to));
    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) => scale(rectTransform.gameObject, to, time);

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        var g = gameObject.GetComponent<Graphic>();
        return Add(gameObject, time, () => new[] { g ? g.color.a : 0 }, v => { if (g) { var c = g.color; c.a = v[0]; g.color = c; } }, new[] { to });
    }
    public static LTDescr alpha(RectTransform rectTransform, float to, float time) => alpha(rectTransform.gameObject, to, time);

    public static LTDescr color(RectTransform rectTransform, Color to, float time)
    {
        var g = rectTransform.GetComponent<Graphic>();
        return Add(rectTransform.gameObject, time, () => g ? C(g.color) : C(to), v => { if (g) g.color = new Color(v[0], v[1], v[2], v[3]); }, C(to));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) =>
        Add(gameObject, time, () => V(gameObject.transform.localPosition), v => gameObject.transform.localPosition = new Vector3(v[0], v[1], v[2]), V(to));

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        var t = gameObject.transform;
        return Add(gameObject, time, () => new[] { t.localPosition.y }, v => { var p = t.localPosition; p.y = v[0]; t.localPosition = p; }, new[] { to });
    }

    static float[] V(Vector3 v) => new[] { v.x, v.y, v.z };
    static float[] C(Color c) => new[] { c.r, c.g, c.b, c.a };

    static LTDescr Add(GameObject go, float time, Func<float[]> get, Action<float[]> set, float[] to)
    {
        var d = new LTDescr(go, time, get, set, to);
        tweens.Add(d);
        return d;
    }

    // A tween first moves on the frame after the one it was made in; a destroyed target drops it silently.
    internal static void Step(float dt)
    {
        foreach (var t in tweens.ToArray())
        {
            if (!tweens.Contains(t) || t.frame >= Host.frame) continue;
            bool end = true;
            if (t.go) Host.Guard(() => end = t.Step(dt));
            else t.onComplete = null;
            if (!end) continue;
            tweens.Remove(t);
            if (t.onComplete != null) Host.Guard(t.onComplete);
        }
    }
}

public class LTDescr
{
    internal readonly GameObject go;
    internal readonly int frame;
    internal Action onComplete;
    readonly float time;
    readonly Func<float[]> get;
    readonly Action<float[]> set;
    readonly float[] to;
    float[] from;
    double elapsed;
    int legs;

    internal LTDescr(GameObject go, float time, Func<float[]> get, Action<float[]> set, float[] to)
    {
        this.go = go; this.time = time; this.get = get; this.set = set; this.to = to;
        frame = Host.frame;
    }

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    // There and back `loops` legs in all; int.MaxValue (or 0) loops forever.
    public LTDescr setLoopPingPong(int loops) { legs = loops <= 0 ? int.MaxValue : loops; return this; }

    // Applies this frame's value; true when the tween has ended (the final value is then set).
    internal bool Step(float dt)
    {
        from ??= get();
        elapsed += dt;
        double phase = time > 0 ? elapsed / time + 1e-6 : double.MaxValue;
        if (legs == 0) { Apply(Math.Min(phase, 1)); return phase >= 1; }
        // The stub counts legs, one per direction, so setLoopPingPong(2) goes there and back once
        // and ends on the start value. The LeanTween asset doubles its argument, so each of its
        // loops is a whole there-and-back.
        if (legs != int.MaxValue && phase >= legs) { Apply(legs % 2); return true; }
        if (time <= 0) { Apply(1); return false; }
        long leg = (long)phase;
        double f = Math.Min(phase - leg, 1);
        Apply(leg % 2 == 0 ? f : 1 - f);
        return false;
    }

    void Apply(double p)
    {
        var v = new float[to.Length];
        for (int i = 0; i < v.Length; i++) v[i] = (float)(from[i] + (to[i] - from[i]) * p);
        set(v);
    }
}
