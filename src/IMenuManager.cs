/*
 * Abstract contract for the menu manager. It opens, closes and stacks menus by name, toggles
 * popups, builds and shows dialogs, and runs a parental gate.
 */
using UnityEngine;

public abstract class IMenuManager : MonoBehaviour
{
	public abstract string ActiveMenu {get; set;}
	public abstract string PeekLastActiveMenu {get; }
	public abstract string StartWithMenu { get; set; }
	public abstract bool StartWithLastActive { get; set; }
	public abstract object[] StartWithParams { get; set; }
	public abstract Vector3 GUIScale { get; }

    /// <summary>
    /// Forwards to the abstract overload with null parameters, so p_AllowPushingLastToStack keeps
    /// its default of true.
    /// </summary>
    public void ActivateMenu(string p_menuName, bool p_activateFadeInOut = false)
    {
        this.ActivateMenu(p_menuName, p_activateFadeInOut, null);
    }
	public abstract void ActivateMenu(string p_menuName, bool p_activateFadeInOut, object[] p_Params, bool p_AllowPushingLastToStack = true);
    public abstract void ActivateMenuWithParentalGate(string p_menuName);
    
   	/// <summary>
   	/// Forwards to the abstract overload with null parameters.
   	/// </summary>
   	public void ActivateLastMenu(bool p_activateFadeInOut = false)
    {
        this.ActivateLastMenu(p_activateFadeInOut, null);
    }
	public abstract void ActivateLastMenu(bool p_activateFadeInOut, object[] p_Params);

	public abstract void DeactivateMenu(string p_menuName); 
	public abstract void DeactivateMenu(string p_menuName, bool p_recordAsLastActive);

	/// <summary>
	/// IAPManager uses this to show and hide the PurchasingScreen popup, passing one
	/// LoadingTextType as the only parameter.
	/// </summary>
	public abstract void TogglePopup(string p_menuName, bool p_show, object[] p_params = null);

	public abstract void ClearMenuStack();
	public abstract void PushToMenuStack(string p_menuName);

	public abstract GameObject FindMenuGameObject(string p_Name, bool p_ShowError = true);
	public abstract T FindMenuComponent<T>(bool p_ShowError = true) where T : MonoBehaviour;

	public abstract void ShowHide3DBunny(string p_menuName, float delay = 0f, bool? customShow = null);
	public abstract bool IsCharacterVisible();

	public abstract Dialog CreateDialog(DialogType p_dialogType, string p_prefabPrefix = "");
	public abstract void ShowDialog(Dialog p_dialog);
	public abstract void CloseDialog();

	/// <summary>
	/// Callback form of the parental gate; IAPManager instead steps
	/// MenuManager.Instance.ShowParentalGateRoutine and reads IsParentResult.
	/// </summary>
	public abstract void ShowParentalGate(System.Action p_onGatePassedAction, System.Action p_onClosedAction);
}
