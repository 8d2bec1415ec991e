// Stand-in for NGUI's UIButtonColor: colours its tween target's widget (default colour, or disabled colour).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    Color mDefaultColor = Color.white;
    bool mInitDone;

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; }
    }

    protected virtual void Awake() => Init();

    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null) mDefaultColor = w.color;
    }

    /// <summary>
    /// The immediate flag is ignored and the colour is set at once, where NGUI tweens it over the
    /// button's duration.
    /// </summary>
    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        Init();
        UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (w != null) w.color = shouldBeEnabled ? mDefaultColor : disabledColor;
    }
}
