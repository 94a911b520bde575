// Stand-in for NGUI (UI toolkit): UITweener and the position/scale/rotation/alpha tweens.
// Each tween is a MonoBehaviour stepped by the engine loop's Update over Time.unscaledDeltaTime
// (NGUI's tweens ignore the time scale by default, and the scripts never change that).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

    public Method method = Method.Linear;
    public AnimationCurve animationCurve;   // copied by the scripts, never evaluated
    public float delay;
    public float duration = 1f;

    private float mFactor;      // progress 0..1
    private bool mStarted;      // false until the first Update after a (re)start
    private float mWait;        // delay still to wait

    // Applies the value for shaped factor t (0 = from, 1 = to, exact at both ends).
    protected abstract void Apply(float t);

    private void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (!mStarted) { mStarted = true; mWait = delay; }
        if (mWait > 0f)
        {
            mWait -= dt;
            if (mWait > 0f) return;
            dt = -mWait;
            mWait = 0f;
        }
        mFactor += duration > 0f ? dt / duration : 1f;
        if (mFactor >= 1f)
        {
            mFactor = 1f;
            enabled = false;
        }
        Sample(mFactor);
    }

    private void Sample(float f)
    {
        float t;
        switch (method)
        {
            case Method.EaseIn: t = f * f; break;
            case Method.EaseOut: t = f * (2f - f); break;
            case Method.EaseInOut: t = f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f); break;
            default: t = f; break;
        }
        Apply(t);
    }

    // Plays towards `to` from the current factor; the delay counts again.
    public void PlayForward()
    {
        mStarted = false;
        enabled = true;
    }

    // Puts the tween back at its start (`from`) and applies that value.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = 0f;
        Sample(0f);
    }

    // Shared part of the static Begin methods: gets or adds T on go and makes it a fresh, enabled tween.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tw = go.GetComponent<T>();
        if (tw == null) tw = go.AddComponent<T>();
        tw.duration = duration;
        tw.delay = 0f;
        tw.method = Method.Linear;
        tw.mFactor = 0f;
        tw.mStarted = false;
        tw.enabled = true;
        return tw;
    }

    // A zero duration applies the end value at once and finishes.
    protected void FinishIfInstant()
    {
        if (duration > 0f) return;
        mFactor = 1f;
        Apply(1f);
        enabled = false;
    }

    protected static float Lerp(float a, float b, float t)
    {
        return t == 1f ? b : t == 0f ? a : a + (b - a) * t;
    }

    protected static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return t == 1f ? b : t == 0f ? a : new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void Apply(float t) { value = Lerp(from, to, t); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tw = Begin<TweenPosition>(go, duration);
        tw.from = tw.value;
        tw.to = pos;
        tw.FinishIfInstant();
        return tw;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1f, 1f, 1f), to = new Vector3(1f, 1f, 1f);

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void Apply(float t) { value = Lerp(from, to, t); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tw = Begin<TweenScale>(go, duration);
        tw.from = tw.value;
        tw.to = scale;
        tw.FinishIfInstant();
        return tw;
    }
}

// from/to are Euler angles, interpolated as angles, so 0 -> -360 makes one full turn.
public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void Apply(float t)
    {
        Vector3 e = Lerp(from, to, t);
        transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
    }
}

// Fades the UIWidget (or else the UIPanel) on the same GameObject.
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    private float mAlpha = 1f;  // used when the object has neither

    public float value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.alpha;
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p.alpha : mAlpha;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            UIPanel p = GetComponent<UIPanel>();
            if (w != null) w.alpha = value;
            else if (p != null) p.alpha = value;
            else mAlpha = value;
        }
    }

    protected override void Apply(float t) { value = Lerp(from, to, t); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tw = Begin<TweenAlpha>(go, duration);
        tw.from = tw.value;
        tw.to = alpha;
        tw.FinishIfInstant();
        return tw;
    }
}
