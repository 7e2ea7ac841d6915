// Stand-in for NGUI (UI toolkit) tweens: only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

// Plays forward while enabled: waits `delay` seconds, then goes from `from` to `to` over
// `duration`, ends exactly at `to`, disables itself and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// This stub has only three methods and always plays once forward, while NGUI's UITweener also
    /// offers EaseIn and bounce methods and Loop and PingPong styles.
    /// </summary>
    public enum Method { Linear, EaseOut, EaseInOut }

    public Method method = Method.Linear;
    public float duration = 1f, delay;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float mTime; // seconds since the tween was started, delay included

    void Update()
    {
        mTime += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (mTime < delay) return;
        float f = duration > 0f ? Mathf.Clamp01((mTime - delay) / duration) : 1f;
        // NGUI also runs the factor through the tweener's animationCurve before applying it; this
        // stub uses only the method's formula.
        Sample(f);
        if (f < 1f) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    void Sample(float f)
    {
        if (f >= 1f) f = 1f;
        else if (method == Method.EaseOut) f = System.MathF.Sin(0.5f * System.MathF.PI * f);
        else if (method == Method.EaseInOut) f = f - System.MathF.Sin(2f * System.MathF.PI * f) / (2f * System.MathF.PI);
        OnUpdate(f);
    }

    // t is the eased factor; exactly 1 at the end.
    protected abstract void OnUpdate(float t);

    /// <summary>
    /// At t of exactly 1 these return b itself, whereas NGUI blends as a*(1-t)+b*t, so here the end
    /// value lands on the target with no rounding drift.
    /// </summary>
    protected static float Lerp(float a, float b, float t) => t == 1f ? b : a + (b - a) * t;
    protected static Vector3 Lerp(Vector3 a, Vector3 b, float t) => t == 1f ? b : a + (b - a) * t;

    public void ResetToBeginning() { mTime = 0f; Sample(0f); }

    public void PlayForward() { enabled = true; }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        onFinished.Clear();
        onFinished.Add(new EventDelegate(del));
    }

    // Gets or adds the tween on go and starts it over `duration` from the current value.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.delay = 0f;
        comp.mTime = 0f;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    protected void FinishIfInstant()
    {
        if (duration > 0f) return;
        Sample(1f);
        enabled = false;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    UIWidget mWidget;
    UIWidget Widget => mWidget != null ? mWidget : (mWidget = GetComponent<UIWidget>());
    float Value { get => Widget.alpha; set => Widget.alpha = value; }
    protected override void OnUpdate(float t) { Value = Lerp(from, to, t); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha c = Begin<TweenAlpha>(go, duration);
        c.from = c.Value; c.to = alpha;
        c.FinishIfInstant();
        return c;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float t) { transform.localPosition = Lerp(from, to, t); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition c = Begin<TweenPosition>(go, duration);
        c.from = go.transform.localPosition; c.to = pos;
        c.FinishIfInstant();
        return c;
    }

    // As Begin, starting after `delay` and calling onFinished at the end.
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, float delay, EventDelegate.Callback onFinished)
    {
        TweenPosition c = Begin<TweenPosition>(go, duration);
        c.from = go.transform.localPosition; c.to = pos; c.delay = delay;
        if (onFinished != null) c.SetOnFinished(onFinished);
        return c;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float t) { transform.localScale = Lerp(from, to, t); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale c = Begin<TweenScale>(go, duration);
        c.from = go.transform.localScale; c.to = scale;
        c.FinishIfInstant();
        return c;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    UIWidget mWidget;
    UIWidget Widget => mWidget != null ? mWidget : (mWidget = GetComponent<UIWidget>());
    protected override void OnUpdate(float t)
    {
        Widget.color = t == 1f ? to : new Color(Lerp(from.r, to.r, t), Lerp(from.g, to.g, t), Lerp(from.b, to.b, t), Lerp(from.a, to.a, t));
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor c = Begin<TweenColor>(go, duration);
        c.from = c.Widget.color; c.to = color;
        c.FinishIfInstant();
        return c;
    }
}

public class TweenWidth : UITweener
{
    public int from = 100, to = 100;
    UIWidget mWidget;
    UIWidget Widget => mWidget != null ? mWidget : (mWidget = GetComponent<UIWidget>());
    protected override void OnUpdate(float t) { Widget.width = Mathf.RoundToInt(Lerp(from, to, t)); }

    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth c = Begin<TweenWidth>(widget.gameObject, duration);
        c.mWidget = widget; c.from = widget.width; c.to = width;
        c.FinishIfInstant();
        return c;
    }
}

public class TweenHeight : UITweener
{
    public int from = 100, to = 100;
    UIWidget mWidget;
    UIWidget Widget => mWidget != null ? mWidget : (mWidget = GetComponent<UIWidget>());
    protected override void OnUpdate(float t) { Widget.height = Mathf.RoundToInt(Lerp(from, to, t)); }

    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        TweenHeight c = Begin<TweenHeight>(widget.gameObject, duration);
        c.mWidget = widget; c.from = widget.height; c.to = height;
        c.FinishIfInstant();
        return c;
    }
}
