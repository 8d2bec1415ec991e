// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget on its object (or the first one below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    UIRect mRect;

    UIRect rect
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
                if (mRect == null) { UIRect[] below = GetComponentsInChildren<UIRect>(true); if (below.Length > 0) mRect = below[0]; }
            }
            return mRect;
        }
    }

    public float value
    {
        get => rect != null ? rect.alpha : 0f;
        set { if (rect != null) rect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) => value = from * (1f - factor) + to * factor;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}
