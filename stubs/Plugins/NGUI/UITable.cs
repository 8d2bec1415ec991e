// Stand-in for NGUI's UITable: lays its children out by their widget sizes, `columns` per row (0: one row).
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public int columns;
    public Vector2 padding = Vector2.zero;

    public override void Reposition()
    {
        List<Transform> list = Children();
        float x = 0f, y = 0f, rowHeight = 0f;
        int col = 0;
        foreach (Transform t in list)
        {
            UIWidget w = t.GetComponent<UIWidget>() ?? t.GetComponentInChildren<UIWidget>();
            float width = w != null ? w.width : 0f, height = w != null ? w.height : 0f;
            t.localPosition = new Vector3(x + padding.x, -(y + padding.y), t.localPosition.z);
            // Each child moves x on by its own width, so columns need not line up; NGUI's UITable
            // sizes each column to its widest cell.
            x += width + padding.x * 2f;
            rowHeight = Mathf.Max(rowHeight, height + padding.y * 2f);
            if (columns > 0 && ++col >= columns) { col = 0; x = 0f; y += rowHeight; rowHeight = 0f; }
        }
    }
}
