// Replacement for the LeanTween tween library, written from the game's calls (not LeanTween's code).
// A tween reads its start value when it starts, after its delay, advances with the frame time, ends
// on its target and then runs its completion. cancel drops an object's tweens and delayed calls
// without completing them.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only seven ease types, where the library's LeanTweenType has many more, such as easeInQuad
/// or easeOutBack.
/// </summary>
public enum LeanTweenType { linear, easeOutQuart, easeOutCirc, easeOutCubic, easeOutQuint, easeInQuint, easeInOutCubic }

public class LTDescr
{
    internal GameObject target;
    internal float time;
    internal float delay;
    internal float passed;
    internal bool started;
    internal bool done;
    internal Vector3 from;
    internal Vector3 to;
    internal Func<Vector3> read;
    internal Action<Vector3, float> apply;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;
    internal Action<float> onUpdate;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }
    // A later completion replaces an earlier one.
    public LTDescr setOnComplete(Action complete) { onComplete = complete; return this; }
    public LTDescr setOnUpdate(Action<float> update) { onUpdate = update; return this; }

    internal void advance(float dt)
    {
        // A tween whose object is gone is dropped.
        if (!ReferenceEquals(target, null) && !target)
        {
            done = true;
            return;
        }
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;
        }
        if (!started)
        {
            started = true;
            from = read();
        }
        passed += dt;
        float ratio = passed >= time - 0.0001f ? 1f : passed / time;
        apply(ratio >= 1f ? to : from + (to - from) * eased(ratio), ratio);
        if (ratio >= 1f)
        {
            done = true;
            onComplete?.Invoke();
        }
    }

    float eased(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuart: return 1f - (float)Math.Pow(1f - t, 4);
            case LeanTweenType.easeOutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
            case LeanTweenType.easeOutCubic: return 1f - (float)Math.Pow(1f - t, 3);
            case LeanTweenType.easeOutQuint: return 1f - (float)Math.Pow(1f - t, 5);
            case LeanTweenType.easeInQuint: return (float)Math.Pow(t, 5);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
            default: return t;
        }
    }
}

/// <summary>Its hidden runner object, kept across scene loads, advances the tweens each frame.</summary>
public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    static LTDescr add(GameObject target, float time, Func<Vector3> read, Vector3 to, Action<Vector3, float> apply)
    {
        if (!runner)
        {
            tweens.Clear();
            GameObject holder = new GameObject("~LeanTween");
            DontDestroyOnLoad(holder);
            runner = holder.AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { target = target, time = time, read = read, to = to, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    static Vector3 all(float f) => new Vector3(f, f, f);

    public static LTDescr scale(GameObject go, Vector3 to, float time) => add(go, time, () => go.transform.localScale, to, (v, r) => go.transform.localScale = v);

    public static LTDescr move(GameObject go, Vector3 to, float time) => add(go, time, () => go.transform.position, to, (v, r) => go.transform.position = v);

    public static LTDescr moveX(GameObject go, float to, float time) => moveAxis(go, 0, to, time);
    public static LTDescr moveY(GameObject go, float to, float time) => moveAxis(go, 1, to, time);
    public static LTDescr moveZ(GameObject go, float to, float time) => moveAxis(go, 2, to, time);

    static LTDescr moveAxis(GameObject go, int axis, float to, float time)
    {
        return add(go, time, () => all(go.transform.position[axis]), all(to), (v, r) =>
        {
            Vector3 p = go.transform.position;
            p[axis] = v.x;
            go.transform.position = p;
        });
    }

    /// <summary>A value for setOnUpdate.</summary>
    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        LTDescr tween = null;
        tween = add(go, time, () => all(from), all(to), (v, r) => tween.onUpdate?.Invoke(v.x));
        return tween;
    }

    public static LTDescr value(GameObject go, Action<float> update, float from, float to, float time) => value(go, from, to, time).setOnUpdate(update);

    /// <summary>The update gets the value and the ratio of the time passed.</summary>
    public static LTDescr value(GameObject go, Action<float, float> update, float from, float to, float time) => add(go, time, () => all(from), all(to), (v, r) => update(v.x, r));

    public static LTDescr alphaCanvas(CanvasGroup group, float to, float time) => add(group.gameObject, time, () => all(group.alpha), all(to), (v, r) => group.alpha = v.x);

    public static LTDescr delayedCall(float delay, Action call) => delayedCall(null, delay, call);

    public static LTDescr delayedCall(GameObject go, float delay, Action call) => add(go, delay, () => Vector3.zero, Vector3.zero, (v, r) => { }).setOnComplete(call);

    public static void cancel(GameObject go)
    {
        if (ReferenceEquals(go, null)) return;
        foreach (LTDescr tween in tweens) if (ReferenceEquals(tween.target, go)) tween.done = true;
        tweens.RemoveAll(tween => tween.done);
    }

    public static bool isTweening(GameObject go) => tweens.Exists(tween => !tween.done && ReferenceEquals(tween.target, go));

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray()) if (!tween.done) tween.advance(Time.deltaTime);
        tweens.RemoveAll(tween => tween.done);
    }
}
