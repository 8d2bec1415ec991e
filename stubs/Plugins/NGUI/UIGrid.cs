// Stand-in for NGUI's UIGrid: lays its children out in one row of cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;

    public override void Reposition()
    {
        List<Transform> list = Children();
        for (int x = 0; x < list.Count; x++) list[x].localPosition = new Vector3(cellWidth * x, 0f, list[x].localPosition.z);
    }
}
