// Stand-in for NGUI's UIWidgetContainer, the base of UIGrid and UITable: repositions its children when asked.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
    public bool sorted;
    public bool hideInactive = true;
    public bool repositionNow;

    protected virtual void Start() => Reposition();

    protected virtual void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public abstract void Reposition();

    // The children to lay out, in order.
    protected List<Transform> Children()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform)
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }
}
