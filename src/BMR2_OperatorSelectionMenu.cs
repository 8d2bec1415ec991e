/*
 * Shows the operator choice screen. Initialise localizes its labels and hides the more-levels
 * prompt once every operator pack is owned, moving the operator buttons by
 * allPurchasedButtonOffset to fill the gap. Each operator button stores a map number in
 * BMR2_GameManager and opens the map menu, which reads that number to pick its labels and
 * backgrounds.
 */
using UnityEngine;


public class BMR2_OperatorSelectionMenu : IMenu
{
	public UILabel titleLabel;
	public UILabel moreLevelsLabel;
	
	public UILabel advancedLabel;

	public UIButton[] operatorButtons;
	public GameObject normalButtons;
	public GameObject sylvanButtons;

	/// <summary>
	/// Original local button positions, captured on the first Initialise so each later call offsets
	/// from them instead of stacking offsets. They are stored as Vector2, so writing them back sets
	/// z to 0.
	/// </summary>
	private Vector2[] buttonPositions;

	public int allPurchasedButtonOffset = -100;

	public override void Initialise()
	{
		NGUITools.SetActive (normalButtons, true);
		NGUITools.SetActive (sylvanButtons, false);

		titleLabel.text = Framework.Localizer.Localize("TITLE_OPERATORS");
		moreLevelsLabel.text = Framework.Localizer.Localize("LABEL_OPERATORS_MORE_LEVELS");

		if(advancedLabel != null)
			advancedLabel.text = Framework.Localizer.Localize("LABEL_ADVANCED").Replace("\\n", "\n");
		
		//If All operations have been bought, turn off the label and move the buttons
		bool allOpsNotPurchased = IsAllOperationsPackPurchasable () ? true : false;
		// Toggles the prompt's parent, so its whole container shows or hides.
		moreLevelsLabel.transform.parent.gameObject.SetActive (allOpsNotPurchased);

		if (buttonPositions == null)
		{
			buttonPositions = new Vector2[operatorButtons.Length];
			for (int i = 0; i < operatorButtons.Length; i++)
			{
				buttonPositions[i] = operatorButtons[i].transform.localPosition;
			}
		}
		
		for (int i = 0; i < operatorButtons.Length; i++)
		{
			Vector2 pos = buttonPositions[i];
			// With nothing left to buy, every button moves by allPurchasedButtonOffset along y, by
			// default 100 units down.
			pos.y += allOpsNotPurchased ? 0 : allPurchasedButtonOffset;
			operatorButtons[i].transform.localPosition = pos;
		}
	}

	public override void OnBackButtonClicked ()
	{
		GA.API.Design.NewEvent("OperatorMenu:Back");
		
		Framework.SoundManager.Play ("MenuClick");
		
		// Returning from the map or from no recorded menu goes to MainMenu; otherwise the menu
		// history is unwound.
		if (Framework.MenuManager.PeekLastActiveMenu == "MapMenu" || Framework.MenuManager.PeekLastActiveMenu == null)
		{
			Framework.MenuManager.ActivateMenu ("MainMenu", true);
		}
		else
		{
			Framework.MenuManager.ActivateLastMenu (false);
		}
	}

	public void OnMoreLevelsButtonClick ()
	{
		GA.API.Design.NewEvent("OperatorMenu:MoreLevels");
		
		Framework.SoundManager.Play ("MenuClick");
		Framework.MenuManager.ActivateMenu ("ShopMenu", false, new object[] { "ThemesWindow" }, true);
	}

	public void OnPlusMinusButtonClick ()
	{
		GA.API.Design.NewEvent("OperatorMenu:PlusMinus");

		// Map numbers 0 to 4 index the map menu's background names and label resources, so these
		// values must stay in step with them.
		BMR2_GameManager.Instance.CurrentMapNumber = 0;

		Framework.SoundManager.Play ("MenuClick");
		Framework.MenuManager.ActivateMenu ("MapMenu", false);
	}

	public void OnMultiplicationButtonClick ()
	{
		GA.API.Design.NewEvent("OperatorMenu:Multiplication");

		BMR2_GameManager.Instance.CurrentMapNumber = 1;

		Framework.SoundManager.Play ("MenuClick");
		Framework.MenuManager.ActivateMenu ("MapMenu", false);
	}

	public void OnDivisionButtonClick ()
	{
		GA.API.Design.NewEvent("OperatorMenu:Division");

		BMR2_GameManager.Instance.CurrentMapNumber = 2;

		Framework.SoundManager.Play ("MenuClick");
		Framework.MenuManager.ActivateMenu ("MapMenu", false);
	}

	public void OnEquationButtonClick ()
	{
		GA.API.Design.NewEvent("OperatorMenu:Equation");

		BMR2_GameManager.Instance.CurrentMapNumber = 4;

		Framework.SoundManager.Play ("MenuClick");
		Framework.MenuManager.ActivateMenu ("MapMenu", false);
	}

	public void OnFractionButtonClick ()
	{
		GA.API.Design.NewEvent("OperatorMenu:Fraction");

		BMR2_GameManager.Instance.CurrentMapNumber = 3;

		Framework.SoundManager.Play ("MenuClick");
		Framework.MenuManager.ActivateMenu ("MapMenu", false);
	}
	
	/// <summary>
	/// Returns false when the all-operations bundle is owned or all five single-operator packs are
	/// owned; any unowned single pack without the bundle makes it true.
	/// </summary>
	private bool IsAllOperationsPackPurchasable()
	{
		if (Framework.GameManager.IsIAPItemBought(LevelIAPItems.alloperationlevels.IAPId))
		{
			return false;
		}
		if (Framework.GameManager.IsIAPItemBought(LevelIAPItems.plusandminuslevels.IAPId) &&
			    Framework.GameManager.IsIAPItemBought(LevelIAPItems.multiplicationlevels.IAPId) &&
			    Framework.GameManager.IsIAPItemBought(LevelIAPItems.divisionlevels.IAPId) &&
			    Framework.GameManager.IsIAPItemBought(LevelIAPItems.equationlevels.IAPId) &&
			    Framework.GameManager.IsIAPItemBought(LevelIAPItems.fractionlevels.IAPId))
		{
			return false;
		}
		return true;
	}
}
