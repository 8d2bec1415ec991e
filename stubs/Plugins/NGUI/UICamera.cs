// Stand-in for NGUI's UICamera: the GUI camera and pointer state, and NGUI's pointer messages.
using System.Collections.Generic;
using UnityEngine;

// It raycasts nothing: Press/Release/Click/Drag (the stand-in's own) put the pointer on a given object and send
// that object the messages NGUI would (OnPress, OnClick, OnDragStart, OnDrag, OnDragOver, OnDrop, OnDragEnd).
public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();
    static GameObject pressed;

    public static GameObject hoveredObject;
    public static int touchCount;

    // The camera of the first enabled UICamera, else Camera.main.
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera c in list)
                if (c != null && c.isActiveAndEnabled && c.GetComponent<Camera>() is Camera cam && cam != null) return cam;
            return Camera.main;
        }
    }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() => list.Remove(this);

    static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    static bool Hittable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider c = go.GetComponent<Collider>();
        return c == null || c.enabled;
    }

    // Where a finger lands on go: the centre of its collider (or its position if it has none).
    static Vector3 ScreenPoint(GameObject go)
    {
        Camera cam = mainCamera;
        Collider c = go.GetComponent<Collider>();
        return cam != null ? cam.WorldToScreenPoint(c != null ? c.bounds.center : go.transform.position) : Vector3.zero;
    }

    // Stand-in's own: the pointer goes down on go (no frame runs). False if go is inactive or its collider is off.
    public static bool Press(GameObject go)
    {
        if (pressed != null) Release();
        if (!Hittable(go)) return false;
        pressed = go;
        hoveredObject = go;
        touchCount = 1;
        EngineHost.SetMousePosition(ScreenPoint(go));
        EngineHost.PressMouse();
        Notify(go, "OnPress", true);
        return true;
    }

    // Stand-in's own: the pointer comes up where it went down: OnPress(false), then OnClick (no frame runs).
    public static void Release() => End(true, null);

    static void End(bool click, GameObject dropTarget)
    {
        GameObject go = pressed;
        pressed = null;
        EngineHost.ReleaseMouse();
        Notify(go, "OnPress", false);
        if (click && Hittable(go)) Notify(go, "OnClick", null);
        if (dropTarget != null) Notify(dropTarget, "OnDrop", go);
        hoveredObject = null;
        touchCount = 0;
    }

    // Stand-in's own: a tap on go: press, one frame, release with OnClick, one frame. False if go cannot be hit.
    public static bool Click(GameObject go)
    {
        if (!Press(go)) return false;
        EngineHost.Frame();
        hoveredObject = go;
        Release();
        hoveredObject = go;
        EngineHost.Frame();
        hoveredObject = null;
        return true;
    }

    // Stand-in's own: press on from, move the pointer onto to over `frames` frames (OnDragStart, OnDrag(delta) each
    // frame, OnDragOver on to), release there: OnPress(false), OnDrop(from) on to, OnDragEnd; then one more frame.
    public static bool Drag(GameObject from, GameObject to, int frames = 10)
    {
        if (!Press(from)) return false;
        Vector3 start = ScreenPoint(from), end = to != null ? ScreenPoint(to) : start, last = start;
        EngineHost.Frame();
        Notify(from, "OnDragStart", null);
        for (int i = 1; i <= frames; i++)
        {
            Vector3 p = Vector3.Lerp(start, end, (float)i / frames);
            EngineHost.SetMousePosition(p);
            Notify(from, "OnDrag", new Vector2(p.x - last.x, p.y - last.y));
            last = p;
            EngineHost.Frame();
        }
        hoveredObject = to;
        Notify(to, "OnDragOver", from);
        End(false, to);
        Notify(from, "OnDragEnd", null);
        EngineHost.Frame();
        return true;
    }
}
