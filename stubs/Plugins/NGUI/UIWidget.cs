// Stand-in for NGUI's UIWidget: a drawn rectangle keeping its colour, size and depth (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;
    public float aspectRatio = 1f;

    public override float alpha
    {
        get => color.a;
        set { Color c = color; c.a = value; color = c; }
    }

    public void SetDimensions(int w, int h) { width = w; height = h; }
    public void SetDirty() { }

    // World-space corners (bottom-left, top-left, top-right, bottom-right) of the widget, pivot at its centre.
    public Vector3[] worldCorners
    {
        get
        {
            float x = width * 0.5f, y = height * 0.5f;
            Transform t = transform;
            return new[] { t.TransformPoint(new Vector3(-x, -y, 0f)), t.TransformPoint(new Vector3(-x, y, 0f)),
                           t.TransformPoint(new Vector3(x, y, 0f)), t.TransformPoint(new Vector3(x, -y, 0f)) };
        }
    }
}
