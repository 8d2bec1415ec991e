// Stand-in for NGUI's UIScrollView: ResetPosition scrolls back to where the view started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 startPosition;
    bool started;

    protected virtual void Awake() { startPosition = transform.localPosition; started = true; }

    public void ResetPosition()
    {
        if (started) transform.localPosition = startPosition;
    }
}
