using System;
using UnityEngine;
 
/// <summary>
/// Parental gate dialog. Unlocks parental controls when held for 3 seconds.
/// </summary>
public class ParentalGateDialog : Dialog
{
    [HideInInspector]
    public Action ParentalGatePassedAction;
    [HideInInspector]
    public Action CloseButtonClickedAction;
 
    public override void Activate()
    {
        // The hold-to-pass timing is handled outside this class, and OnParentalGatePassed must be
        // called when the hold completes.
        SetLabel(Framework.Localizer.Localize("LABEL_PRESS_TO_PROCEED"), "ParentalGateButtonLabel");
        Message = Framework.Localizer.Localize("LABEL_PRESS_FOR_3_SECONDS");
        Title = Framework.Localizer.Localize("LABEL_TITLE_PARENT_GATE");

        // Only the close button is wired here. The pass path depends on outside code calling
        // OnParentalGatePassed.
        EventDelegate.Add(transform.FindChildRecursive("CloseButton").GetComponent<UIButton>().onClick, Close);

        base.Activate();
    }
 
    // The close button and back (MenuManager) both close the gate here.
    public override void Close()
    {
        if (CloseButtonClickedAction != null)
        {
            CloseButtonClickedAction();
        }
 
        base.Close();
    }
 
    public void OnParentalGatePassed()
    {
        if (ParentalGatePassedAction != null)
        {
            ParentalGatePassedAction();
        }
 
        // Both outcomes close the dialog after their own callback, so a callback must not close it
        // again.
        base.Close();
    }
}
