// Stand-in for NGUI's NGUITools: child creation, activation, destruction and small helpers.
using System.Linq;
using UnityEngine;

public static class NGUITools
{
    // A copy of prefab under parent, at its origin with unit scale and the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab) as GameObject;
        if (go == null || parent == null) return go;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    // Activating also activates the children, each in the same way, where none of them is active (as NGUI does).
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        go.SetActive(state);
        if (state && !go.transform.Cast<Transform>().Any(child => child.gameObject.activeSelf))
            foreach (Transform child in go.transform) SetActive(child.gameObject, true);
    }

    public static bool GetActive(GameObject go) => go != null && go.activeInHierarchy;

    // Unparents a GameObject at once (so its old parent no longer lists it), then destroys it at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is GameObject go) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static int RandomRange(int min, int max) => min == max ? min : Random.Range(min, max + 1);
}
