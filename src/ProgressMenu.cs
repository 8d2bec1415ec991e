/*
 * Progress menu that logs its opening and times how long it stays open. A stopwatch starts in
 * Initialise, and its result is sent as an analytics event value when the player goes back.
 */
using UnityEngine;

public class ProgressMenu : IMenu
{
	public UILabel progressMenuLabel;

	public override void Initialise()
	{
		GA.API.Design.NewEvent("PlayerProgress:Opened");
		StopWatchSingleton.Instance.StartTimer("ProgressMenu");
		progressMenuLabel.text = Framework.Localizer.Localize("TITLE_PROGRESS");
	}

	public override void OnBackButtonClicked()
	{
		int result = StopWatchSingleton.Instance.StopTimer("ProgressMenu");
		GA.API.Design.NewEvent("PlayerProgress:TimeSpent", result);
		base.OnBackButtonClicked();
	}
}
