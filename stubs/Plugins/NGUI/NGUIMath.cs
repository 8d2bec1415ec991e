// Stand-in for NGUI's NGUIMath: the world-space box around the active widgets under a transform.
using UnityEngine;

public static class NGUIMath
{
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        bool any = false;
        var b = new Bounds(trans.position, Vector3.zero);
        foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            foreach (Vector3 c in w.worldCorners)
            {
                if (!any) { b = new Bounds(c, Vector3.zero); any = true; }
                else b.Encapsulate(c);
            }
        }
        return b;
    }
}
