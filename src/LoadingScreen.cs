/*
 * Sets the loading label to its localized text on Initialise.
 */
using UnityEngine;


public class LoadingScreen : IMenu
{
	public UILabel loadingTextLabel;
	
	public override void Initialise()
	{
		loadingTextLabel.text = Framework.Localizer.Localize("LABEL_LOADING");
	}
}
