// Stand-in for NGUI's UIRect: the base of widgets, with an alpha and a bottom anchor (kept, not laid out).
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
    }

    public AnchorPoint bottomAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }
}
