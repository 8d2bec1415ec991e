/*
 * Info dialog whose close button is wired in Activate before the base activation. Clicking it runs
 * the optional CloseButtonClickAction and then closes the dialog.
 */
using System;
using UnityEngine;

public class InfoDialog : Dialog
{
    [HideInInspector]
    public Action CloseButtonClickAction;

    public override void Activate()
    {
        EventDelegate.Add(transform.FindChildRecursive("CloseButton").GetComponent<UIButton>().onClick, OnCloseButtonClicked);

        base.Activate();
    }

    public void OnCloseButtonClicked()
    {
        if (CloseButtonClickAction != null)
        {
            CloseButtonClickAction();
        }

        Close();
    }
}
