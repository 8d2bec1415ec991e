/*
 * Base for menu screens; back plays MenuBack, then returns to the last menu through
 * Framework.MenuManager.
 */
using UnityEngine;


public abstract class IMenu : MonoBehaviour
{
	public virtual void Initialise(object[] p_Params)
	{
		Initialise();
	}

	public virtual void Initialise() { }

	public virtual void UpdateLayout () { }

	public virtual void OnBackButtonClicked()
	{
		Framework.SoundManager.Play("MenuBack");
		Framework.MenuManager.ActivateLastMenu();
	}

}
