/*
 * Provides a lazily created singleton that holds three parental gate flags and shows or hides the
 * gate menu found through MenuManager. ActivateParentalGate marks the gate active, clears the
 * other flags, then shows and initialises the menu. ResetParentalGate clears active and passed,
 * sets closed and hides the menu. Other components read and write the flags through the
 * properties.
 */
using UnityEngine;

public class ParentalGateManagerBriverio : MonoBehaviour 
{
	
	private static ParentalGateManagerBriverio instance;
	private bool isParentalGatePassed = false;
	private bool isParentalGateClosed = false;
	
	private bool isParentalGateActive = false;

	public static ParentalGateManagerBriverio Instance
	{
		get
		{
			if (instance == null)
			{
                // When no instance exists, including after a destroyed one compares equal to null,
                // the first access creates a new GameObject carrying this component.
                instance = new GameObject("ParentalGateManagerBriverio").AddComponent<ParentalGateManagerBriverio>();
			}
			return instance;
		}
	}
	
	//parental gate flag
	public bool IsParentalGatePassed
	{
		get{return isParentalGatePassed;}
		set
		{
			isParentalGatePassed = value;
		}
	}
	
	//flag if user closed the parental gate dialog
	public bool IsParentalGateClosed
	{
		get{return isParentalGateClosed;}
		set
		{
			isParentalGateClosed = value;
		}
	}
	
	public bool IsParentalGateActive
	{
		get{return isParentalGateActive;}
		set
		{
			isParentalGateActive = value;
		}
	}
	
	public void ActivateParentalGate()
	{
		isParentalGateActive = true;
		// The closed and passed flags are cleared before the menu appears, so results left from an
		// earlier use are not read as this one's outcome.
		isParentalGateClosed = false;
		isParentalGatePassed = false;
		
        // Throws if the ParentalGateBriverioMenu object or its ParentalGateBriverio component is
        // absent.
        GameObject parentalGateMenu = MenuManager.Instance.FindMenuGameObject("ParentalGateBriverioMenu", true);

        NGUITools.SetActive(parentalGateMenu, true);
		parentalGateMenu.GetComponent<ParentalGateBriverio>().Initialise();
	}
	
	public void ResetParentalGate()
	{
		isParentalGateActive = false;
		// Closed is set to true here, so anything waiting on the gate sees it as dismissed rather
		// than passed.
		isParentalGateClosed = true;
		isParentalGatePassed = false;
		
		DeactivateParentalGate();
	}
	
	public void DeactivateParentalGate()
	{
        NGUITools.SetActive(MenuManager.Instance.FindMenuGameObject("ParentalGateBriverioMenu", true), false);
	}
}
