// Stand-in for NGUI's UIInput: a text field; its label shows the value, or the default text when it is empty.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    [SerializeField] string mValue = "";
    string mDefaultText;
    bool mInitDone;

    public string value
    {
        get { Init(); return mValue; }
        set { Init(); mValue = value ?? ""; UpdateLabel(); }
    }

    public string defaultText
    {
        get { Init(); return mDefaultText; }
        set { Init(); mDefaultText = value; UpdateLabel(); }
    }

    protected virtual void Awake() => Init();

    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        if (label == null) { UILabel[] labels = GetComponentsInChildren<UILabel>(true); if (labels.Length > 0) label = labels[0]; }
        mDefaultText = label != null ? label.text : "";
        if (!string.IsNullOrEmpty(mValue)) UpdateLabel();
    }

    void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }
}
