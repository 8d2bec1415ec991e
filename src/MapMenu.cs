/*
 * Sets up the map menu. Initialise localizes a coming-soon label and popups LockPopUp1 to
 * LockPopUp9, then hides the popups. It also points every UIButtonMessage that has no target at
 * this object, so their messages reach the handlers here. A locked pack button opens the popup
 * numbered by its name; the close and shop buttons hide popups.
 */
using System;
using UnityEngine;


public class MapMenu : IMenu 
{	
	public override void Initialise()
	{
		if(EngineExtensions.FindChildRecursive(gameObject, "Coming Soon Label") != null)
		{
			EngineExtensions.FindChildRecursive(gameObject, "Coming Soon Label").GetComponent<UILabel>().text = Localizer.Instance.Localize("LABEL_MAP_COMING_SOONG");
		}
		
		
		for (int i = 1; i <= 9; i++)
		{
			var popup = EngineExtensions.FindChildRecursive(gameObject, "LockPopUp" + i);
			
			// Each of LockPopUp1 to LockPopUp9 must exist with UnlockText and ShopButton children,
			// otherwise this line throws a null reference.
			var unlockText = popup.transform.FindChild("UnlockText").GetComponent<UILabel>();
			var shopButton = popup.transform.FindChild("ShopButton").GetComponentsInChildren<UILabel>(true)[0];
			
			NGUITools.SetActive(popup, false);
			unlockText.text = Localizer.Instance.Localize("LABEL_MAP_MORE_LEVELS").Replace("\\n", "\n");
			shopButton.text = Localizer.Instance.Localize("LABEL_GET_NOW_SMALL").Replace("\\n", "\n");
		}
		
		
		UIButtonMessage[] lockedLevelButtons = transform.GetComponentsInChildren<UIButtonMessage>(true);

        foreach (var button in lockedLevelButtons)
        {
            if (button.target == null)
            {
                // Buttons that already have a target are left as they are.
                button.target = gameObject;
            }
        }
	}
	
	public override void OnBackButtonClicked()
	{
		base.OnBackButtonClicked();
	}
	
	protected void EnableLevelButton(UIButton button,bool isEnabled)
	{
		button.enabled = isEnabled;
		button.UpdateColor(isEnabled, true);
	}
	
	protected void OnUnlockMapPackButtonClicked(GameObject sender)
	{
		DisableAllPopUps();
		
		// Drops the first ten characters of the sender's name and uses the rest as the pack
		// number; a trailing "3" opens LockPopUp3. A name shorter than ten characters makes
		// Substring throw.
		string levelPackNumber = sender.gameObject.name.Substring(10,sender.gameObject.name.Length - 10);
		
		GameObject popUp = EngineExtensions.FindChildRecursive(gameObject, "LockPopUp" + levelPackNumber);
		NGUITools.SetActive(popUp, true);
	}
	
	public virtual void OnLockShopButtonClicked(GameObject sender)
	{
		DisableAllPopUps();
	}
	
	public void DisableAllPopUps()
	{
		// Searches LockPopUp1 to LockPopUp15; numbers with no matching child are skipped by the
		// null check.
		for (int i = 1; i <= 15; i++)
		{
			GameObject popUp = EngineExtensions.FindChildRecursive(gameObject, "LockPopUp" + i);
			if(popUp != null)
			{
				NGUITools.SetActive(popUp, false);
			}
		}
	}

	private void OnClosePopupButtonClicked(GameObject sender)
	{
		// Takes the number after "LockPopUp" in the parent's name, so "LockPopUp4" gives "4". The
		// close button must therefore be a direct child of its popup.
		var levelPackNumber = sender.transform.parent.gameObject.name.Substring("LockPopUp".Length);
		var popUp           = EngineExtensions.FindChildRecursive(gameObject, "LockPopUp" + levelPackNumber);
		NGUITools.SetActive(popUp, false);
	}
}
