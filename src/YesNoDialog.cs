/*
 * Yes/No dialog. Activate sets both button labels and wires each button to a handler that runs its
 * optional callback, then closes the dialog unless the matching Close flag is false.
 */
using System;
using UnityEngine;

/// <summary>
/// Example Yes/No dialog implementation.
/// </summary>
public class YesNoDialog : Dialog
{
    [HideInInspector]
    public string YesButtonText;
    [HideInInspector]
    public string NoButtonText;
 
    /// <summary>
    /// User has clicked the Yes button
    /// </summary>
    [HideInInspector]
    public Action YesButtonClickAction;
 
    /// <summary>
    /// User has clicked the No button
    /// </summary>
    [HideInInspector]
    public Action NoButtonClickAction;
 
    /// <summary>
    /// Set to false to keep the dialog open after the Yes callback runs.
    /// </summary>
    [HideInInspector]
    public bool CloseOnYesButtonClicked = true;
 
    [HideInInspector]
    public bool CloseOnNoButtonClicked = true;
 
    public override void Activate()
    {
        // The labels take whatever the caller put in YesButtonText and NoButtonText before
        // activation.
        SetLabel(YesButtonText, "YesButtonLabel");
        SetLabel(NoButtonText, "NoButtonLabel");
        EventDelegate.Add(transform.FindChildRecursive("YesButton").GetComponent<UIButton>().onClick, OnYesButtonClicked);
        EventDelegate.Add(transform.FindChildRecursive("NoButton").GetComponent<UIButton>().onClick, OnNoButtonClicked);
 
        base.Activate();
    }
 
    /// <summary>
    /// The callback runs before Close, so it still sees the dialog open.
    /// </summary>
    public void OnYesButtonClicked()
    {
        if (YesButtonClickAction != null)
        {
            YesButtonClickAction();
        }
 
        if (CloseOnYesButtonClicked)
        {
            Close();
        }
    }
 
    public void OnNoButtonClicked()
    {
        if (NoButtonClickAction != null)
        {
            NoButtonClickAction();
        }
 
        if (CloseOnNoButtonClicked)
        {
            Close();
        }
    }
}
