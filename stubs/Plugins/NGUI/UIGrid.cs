// Stand-in for NGUI's UIGrid: lays its children out in one row of cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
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

    public void Reposition()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform)
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int x = 0; x < list.Count; x++) list[x].localPosition = new Vector3(cellWidth * x, 0f, list[x].localPosition.z);
    }
}
