// Stand-in for LeanTween (global namespace, as the package has it): tweens of scale, local position
// and UI alpha that advance with the engine's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tweens are stored in one static list by the LeanTween factory methods and moved forward by
/// LeanTween.Advance with one frame's time step. Each LTDescr reads its start value once its delay
/// has run out, then lerps toward the target. It eases only with in-out-back, or else linearly, and
/// ping-pongs by flipping direction on each leg. Finished, cancelled or target-destroyed tweens are
/// dropped from the list after the pass.
/// </summary>
public class LTDescr
{
    internal enum Kind { Scale, MoveLocal, MoveLocalY, Alpha }

    internal GameObject target;
    internal Kind kind;
    internal Vector3 from, to;
    internal float time, delay, passed;
    internal int legs = 1;          // ping-pong legs left; -1 = for ever
    internal bool back, easeInOutBack, started, removed;
    internal Action onComplete;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEaseInOutBack() { easeInOutBack = true; return this; }
    public LTDescr setLoopPingPong(int loops) { legs = loops == 0 ? -1 : loops; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    internal Vector3 Value()
    {
        var t = target.transform;
        if (kind == Kind.Scale) return t.localScale;
        if (kind == Kind.Alpha) { var g = target.GetComponent<Graphic>(); return new Vector3(g ? g.color.a : 1f, 0, 0); }
        return t.localPosition;
    }

    internal void Apply(float r)
    {
        var v = Vector3.LerpUnclamped(from, to, r);
        var t = target.transform;
        if (kind == Kind.Scale) t.localScale = v;
        else if (kind == Kind.MoveLocal) t.localPosition = v;
        else if (kind == Kind.MoveLocalY) t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z);
        else
            foreach (var g in target.components.OfType<Graphic>())
            {
                var c = g.color;
                c.a = v.x;
                g.color = c;
            }
    }

    static float InOutBack(float r)
    {
        const float s = 1.70158f * 1.525f;
        r *= 2;
        if (r < 1) return 0.5f * (r * r * ((s + 1) * r - s));
        r -= 2;
        return 0.5f * (r * r * ((s + 1) * r + s) + 2);
    }

    // One frame; true when the tween is over.
    internal bool Advance(float dt)
    {
        if (delay > 0) { delay -= dt; return false; }
        if (!started)
        {
            started = true;
            from = Value();
        }
        passed += dt;
        float r = time <= 0 ? 1 : Math.Min(passed / time, 1);
        float e = easeInOutBack ? InOutBack(r) : r;
        Apply(back ? 1 - e : e);
        if (r < 1) return false;
        if (legs == 1) return true;
        if (legs > 1) legs--;
        back = !back;
        passed = 0;
        return false;
    }
}

public class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, LTDescr.Kind kind, Vector3 to, float time)
    {
        var d = new LTDescr { target = target, kind = kind, to = to, time = time };
        tweens.Add(d);
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Scale, to, time); }
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return scale(rectTrans.gameObject, to, time); }
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocal, to, time); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(0, to, 0), time); }
    public static LTDescr alpha(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.Alpha, new Vector3(to, 0, 0), time); }
    public static LTDescr alpha(RectTransform rectTrans, float to, float time) { return alpha(rectTrans.gameObject, to, time); }

    public static void cancel(GameObject gameObject)
    {
        foreach (var d in tweens.Where(d => ReferenceEquals(d.target, gameObject))) d.removed = true;
        tweens.RemoveAll(d => d.removed);
    }
    public static void cancel(RectTransform rectTrans) { cancel(rectTrans.gameObject); }

    internal static void Advance(float dt)
    {
        foreach (var d in tweens.ToArray())
        {
            if (d.removed) continue;
            if (!d.target) { d.removed = true; continue; }
            if (!d.Advance(dt)) continue;
            d.removed = true;
            if (d.onComplete == null) continue;
            try { d.onComplete(); }
            catch (Exception e) { UnityEngine.Debug.Exception(e); }
        }
        tweens.RemoveAll(d => d.removed);
    }

    internal static void Forget() { tweens.Clear(); }
}
