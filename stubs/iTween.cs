// Stand-in for iTween (tweening library): only the members the game calls.
using System;
using System.Collections;
using UnityEngine;

// One component per running tween. After `delay` it takes the current value as its start,
// replaces the running tweens of its kind on the object, and eases to the target over `time`.
// onstart, onupdate and oncomplete are sent by SendMessage to the moved object.
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCubic, easeInOutCubic, easeOutBack, easeOutCirc }
    public enum LoopType { none, loop }

    bool mScale, mLocal, mRealTime, mStarted, mDone;
    Hashtable mArgs;
    float mTime = 1f, mDelay, mElapsed;
    /// <summary>
    /// Without an easetype this stub eases linearly, while real iTween defaults to easeOutExpo.
    /// </summary>
    EaseType mEase = EaseType.linear;
    LoopType mLoop = LoopType.none;
    Vector3 mFrom, mTo;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

    // Stops every tween on the object, leaving it where it is.
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.Finish();
    }

    static void Launch(GameObject target, Hashtable args, bool scale)
    {
        iTween t = target.AddComponent<iTween>();
        t.mScale = scale;
        t.mArgs = args;
        // Only time sets the duration here; real iTween also accepts a speed key, which this stub
        // ignores.
        if (args.Contains("time")) t.mTime = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) t.mDelay = Convert.ToSingle(args["delay"]);
        if (args.Contains("islocal")) t.mLocal = (bool)args["islocal"];
        if (args.Contains("ignoretimescale")) t.mRealTime = (bool)args["ignoretimescale"];
        object ease = args["easetype"];
        if (ease is EaseType e) t.mEase = e;
        else if (ease is string s) t.mEase = Enum.Parse<EaseType>(s, true);
        if (args["looptype"] is LoopType l) t.mLoop = l;
    }

    Vector3 Value
    {
        get => mScale ? transform.localScale : mLocal ? transform.localPosition : transform.position;
        set { if (mScale) transform.localScale = value; else if (mLocal) transform.localPosition = value; else transform.position = value; }
    }

    void Finish()
    {
        if (mDone) return;
        mDone = true;
        enabled = false;
        Destroy(this);
    }

    void Send(string key)
    {
        // Calls the named method on the moved object with no argument. Real iTween also honours
        // the oncompletetarget and oncompleteparams keys (and their onstart and onupdate forms),
        // which this stub ignores.
        if (mArgs[key] is string method) gameObject.SendMessage(method);
    }

    void Update()
    {
        if (mDone || mArgs == null) return;
        float dt = mRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mDelay -= dt;
            if (mDelay > 0f) return;
            dt = -mDelay;
            TweenStart();
            if (mDone) return;
        }
        mElapsed += dt;
        float f = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        Value = f >= 1f ? mTo : mFrom + (mTo - mFrom) * Ease(f);
        Send("onupdate");
        if (mDone || f < 1f) return;
        if (mLoop == LoopType.loop) { mElapsed -= mTime > 0f ? mTime : 0f; Value = mFrom; return; }
        Finish();
        Send("oncomplete");
    }

    void TweenStart()
    {
        mStarted = true;
        foreach (iTween t in GetComponents<iTween>())
            if (t != this && t.mStarted && t.mScale == mScale) t.Finish();
        mFrom = Value;
        mTo = mFrom;
        object v = mArgs[mScale ? "scale" : "position"];
        if (v is Vector3 p) mTo = p;
        if (mArgs.Contains("x")) mTo.x = Convert.ToSingle(mArgs["x"]);
        Send("onstart");
    }

    float Ease(float t)
    {
        switch (mEase)
        {
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 3f) / 2f;
            case EaseType.easeOutBack: { const float s = 1.70158f; float u = t - 1f; return 1f + (s + 1f) * u * u * u + s * u * u; }
            case EaseType.easeOutCirc: { float u = t - 1f; return MathF.Sqrt(1f - u * u); }
            default: return t;
        }
    }
}
