using System;
using UnityEngine;
 
/// <summary>
/// Not enough currency dialog. Is displayed when player attempts to buy something from shop
/// but does not have enough currency.
/// </summary>
public class NotEnoughCurrencyDialog : Dialog
{
    [HideInInspector]
    public string GetMoreCurrencyButtonText;
    /// <summary>
    /// User has clicked the get more currency button
    /// </summary>
    [HideInInspector]
    public Action GetMoreCurrencyClickAction;
 
    [HideInInspector]
    public bool CloseOnYesButtonClicked = true;
 
    public override void Activate()
    {
        // The button text must be set before Activate, since it is read here.
        SetLabel(GetMoreCurrencyButtonText, "GetMoreCurrencyButtonLabel");
        EventDelegate.Add(transform.FindChildRecursive("GetMoreCurrencyButton").GetComponent<UIButton>().onClick, GetMoreCurrencyButtonClicked);
 
        base.Activate();
    }
 
    public void GetMoreCurrencyButtonClicked()
    {
        if (GetMoreCurrencyClickAction != null)
        {
            GetMoreCurrencyClickAction();
        }
 
        // Set to false to keep the dialog open, e.g. while the action opens the shop on top of it.
        if (CloseOnYesButtonClicked)
        {
            Close();
        }
    }
}
