// Stand-in for NGUI's UIButton: on a click it runs its onClick delegates, with UIButton.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // Off when the button or its collider is disabled (a button without a collider counts as enabled).
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value; else enabled = value;
            UpdateColor(value, false);
        }
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}
