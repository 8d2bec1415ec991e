// Stand-in for NGUI's TweenRotation: tweens the local rotation, angle by angle between two Euler rotations.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get => transform.localRotation; set => transform.localRotation = value; }

    protected override void OnUpdate(float factor, bool isFinished) =>
        value = Quaternion.Euler(from * (1f - factor) + to * factor);
}
