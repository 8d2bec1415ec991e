// Stand-in for NGUI's UITweener: interpolates over real time in Update, then fires its finish callbacks.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool steeperCurves;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public string callWhenFinished;   // NGUI sends it to an eventReceiver, which the game never sets

    public static UITweener current;   // the tween whose finish callbacks are running
    bool mStarted;
    float mStartTime, mDuration, mAmountPerDelta = 1000f, mFactor;

    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
            }
            return mAmountPerDelta;
        }
    }

    protected virtual void Start() => Update();

    protected virtual void Update()
    {
        // The clock is always RealTime here; NGUI's tweener uses Time.deltaTime and Time.time when
        // its ignoreTimeScale field is off, and this stub has no such field.
        float delta = RealTime.deltaTime;
        float time = RealTime.time;
        if (!mStarted) { mStarted = true; mStartTime = time + delay; }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finished();
        }
        else Sample(mFactor, false);
    }

    void Finished()
    {
        List<EventDelegate> ran = onFinished;
        onFinished = new List<EventDelegate>();
        UITweener before = current;
        current = this;
        EventDelegate.Execute(ran);
        current = before;
        foreach (EventDelegate d in ran)
            if (d != null && !d.oneShot) EventDelegate.Add(onFinished, d, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        const float pi = Mathf.PI;
        switch (method)
        {
            case Method.EaseIn:
                val = 1f - Mathf.Sin(0.5f * pi * (1f - val));
                if (steeperCurves) val *= val;
                break;
            case Method.EaseOut:
                val = Mathf.Sin(0.5f * pi * val);
                if (steeperCurves) { val = 1f - val; val = 1f - val * val; }
                break;
            case Method.EaseInOut:
                val -= Mathf.Sin(2f * pi * val) / (2f * pi);
                if (steeperCurves)
                {
                    val = val * 2f - 1f;
                    float sign = val < 0f ? -1f : 1f;
                    val = 1f - Mathf.Abs(val);
                    val = 1f - val * val;
                    val = sign * val * 0.5f + 0.5f;
                }
                break;
            case Method.BounceIn: val = 1f - BounceOut(1f - val); break;
            case Method.BounceOut: val = BounceOut(val); break;
        }
        // The eased value goes straight to OnUpdate; NGUI first runs it through the tween's
        // animationCurve, which this stub does not have.
        OnUpdate(val, isFinished);
    }

    // A ball dropped from 1 that bounces three times, landing at 1 when t = 1.
    static float BounceOut(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }
}
