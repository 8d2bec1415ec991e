using System;
using UnityEngine;
 
/// <summary>
/// Not monetized dialog. Is displayed when player attempts load a monetized consumable for which
/// IAP has not been implemented.
/// </summary>
public class NotMonetizedDialog : Dialog
{
    [HideInInspector]
    public string GoToShopToBuyText;
    /// <summary>
    /// User has clicked the go to shop button
    /// </summary>
    [HideInInspector]
    public Action GoToShopAction;
 
    [HideInInspector]
    public bool CloseOnYesButtonClicked = true;
 
    public override void Activate()
    {
        // The label and button are found by fixed child names, so the prefab must contain both.
        SetLabel(GoToShopToBuyText, "GoToShopToBuyText");
        EventDelegate.Add(transform.FindChildRecursive("GoToShopToBuyButton").GetComponent<UIButton>().onClick, GoToShopClicked);
 
        base.Activate();
    }
 
    public void GoToShopClicked()
    {
        if (GoToShopAction != null)
        {
            GoToShopAction();
        }
 
        // The action runs first and closes the dialog only when requested.
        if (CloseOnYesButtonClicked)
        {
            Close();
        }
    }
 
    public void CloseClicked()
    {
        Close();
    }
}
