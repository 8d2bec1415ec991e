// Stand-in for NGUI's UIButtonMessage: on a click (or press/release) sends functionName(sender) to the target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    /// <summary>
    /// There are only three triggers here; NGUI's UIButtonMessage also has OnMouseOver, OnMouseOut
    /// and OnDoubleClick.
    /// </summary>
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Send();
    }

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;
        if (!includeChildren) { target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); return; }
        foreach (Transform t in target.GetComponentsInChildren<Transform>(true))
            t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
