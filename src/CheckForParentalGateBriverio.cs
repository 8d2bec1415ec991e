/*
 * Runs a press-and-hold check. While the widget is held, Update measures the real time elapsed
 * since the press began and shows it on a label with two decimals. Once it reaches passTime (3 s),
 * it calls the dialog's passed handler and stops counting. Releasing early sets the count back to
 * zero.
 */
using UnityEngine;

public class CheckForParentalGateBriverio : MonoBehaviour 
{
	public ParentalGateDialog ParentalGateDialogScript;
    public UILabel PressedTimeLabel;
	
	private float pressTime = 0f;
	private bool isCurrentlyPressed = false;
	private float userHasPressedTime = 0;
	
	private float passTime = 3f;

	void Update () 
	{
		if(isCurrentlyPressed)
		{
			// realtimeSinceStartup keeps counting even when Time.timeScale is zero, so the hold
			// still works while the game is paused.
			userHasPressedTime = Time.realtimeSinceStartup - pressTime;
			
			PressedTimeLabel.text = userHasPressedTime.ToString("F2");
			
			if(userHasPressedTime >= passTime)
			{
				ParentalGateDialogScript.OnParentalGatePassed();
				isCurrentlyPressed = false;
				userHasPressedTime = 0f;
			}
			else
			{
				// This runs every frame the hold is still short of passTime, so the manager's
				// passed flag stays false until the threshold is crossed.
				ParentalGateManagerBriverio.Instance.IsParentalGatePassed = false;
			}
		}
		else //reset the press time and label
		{
			userHasPressedTime = 0;
			PressedTimeLabel.text = userHasPressedTime.ToString("F2");
		}
	}
	
	
	private void OnPress(bool pressed)
	{
		if(pressed)
		{
			isCurrentlyPressed = true;
			pressTime = Time.realtimeSinceStartup;
		}
		else
		{
			isCurrentlyPressed = false;
			pressTime = 0f;
		}
	}
}
