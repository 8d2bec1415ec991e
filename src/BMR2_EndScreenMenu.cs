/*
 * Runs the results screen after a race and again in the menu scene, and sends the player on to the
 * map, the next race, a replay or the progress screen. Initialise fills the labels, carries out
 * any move that was held back while popups were showing, then finds the skill for the current
 * level and operator and shows its grade. The three goXOnActivate flags carry that held-back
 * choice: a click handler sets one when ShowPopups() returns true, and the next Initialise clears
 * it and performs the action. The rosette, menu and next handlers first try a vehicle unlock in
 * the race scene and stop if one was granted.
 */
using UnityEngine;
using System.Collections.Generic;

public class BMR2_EndScreenMenu : EndScreenMenu
{
	public UILabel LevelCompletedLabel;
	public UILabel TotalCarrotsLabel;
	public UILabel CollectedCarrotsLabel;
	public UILabel SkillPercentageLabel;
	public UILabel skillTextLabel;
	public GameObject gradeGO;
	/// <summary>
	/// Loaded in Initialise before the skill lookup. The grade methods read its band limits,
	/// colours and text keys, so they must not run before that load.
	/// </summary>
	private SO_GradeDefinitionConfig gradeDefinitionConfig;

	public GameObject CarrotToSackPrefab;

	/// <summary>
	/// Set when a menu click was held back because ShowPopups() returned true. The next Initialise
	/// clears it and continues to OnMenuSelected.
	/// </summary>
	private bool goMenuOnActivate = false;
	/// <summary>
	/// Same pattern for replay, continued through OnReplaySelected.
	/// </summary>
	private bool goToReplayOnActivate = false;
	/// <summary>
	/// Same pattern for the next button, continued through OnNextButtonSelected.
	/// </summary>
	private bool goNextLevelOnActivate = false;

	public override void Initialise()
	{
		base.Initialise();
		// The localized string is used as a format pattern, with the current level number as its
		// first argument.
		LevelCompletedLabel.text = string.Format(Framework.Localizer.Localize("LABEL_LEVEL_COMPLETED"), BMR2_GameManager.Instance.CurrentLevelNumber);
		TotalCarrotsLabel.text = Framework.SaveDataManager.GlobalData.CoinsCount.ToString();
		// In the menu scene LevelStatus is not read, and the collected-carrots label is hidden
		// further down instead.
		if (Application.loadedLevelName != "menu") CollectedCarrotsLabel.text = LevelStatus.Instance.carrotsCollected.ToString();
		skillTextLabel.text = Framework.Localizer.Localize("LABEL_SKILL");

		Debug.Log("EndScreenMenu: " + goMenuOnActivate + ", " + goToReplayOnActivate + ", " + goNextLevelOnActivate);

		// Each flag is cleared before its action runs so a later Initialise does not repeat it,
		// and the end screen is deactivated before the held-back action continues.
		if (goMenuOnActivate)
		{
			goMenuOnActivate = false;
			Framework.MenuManager.DeactivateMenu("EndScreenMenu");
			OnMenuSelected();
		}

		if(goToReplayOnActivate)
		{
			goToReplayOnActivate = false;
			Framework.MenuManager.DeactivateMenu("EndScreenMenu");
			OnReplaySelected();
		}

		if (goNextLevelOnActivate)
		{
			goNextLevelOnActivate = false;
			Framework.MenuManager.DeactivateMenu("EndScreenMenu");
			OnNextButtonSelected();
		}

		// In the menu scene the stars and skill percentage come from the stored last race, and the
		// per-race carrot widgets are found by name and hidden.
		if (Application.loadedLevelName == "menu")
		{
			AnimateStars(BMR2_GameManager.Instance.LastRaceStarsAchieved);
			SkillPercentageLabel.text = BMR2_GameManager.Instance.LastRaceSkillPercentage.ToString();
			TotalCarrotsLabel.text = Framework.SaveDataManager.GlobalData.CoinsCount.ToString();
			GameObject carrotRewardIcon = GameObject.Find("CarrotRewardIcon");
			NGUITools.SetActive(carrotRewardIcon, false);
			GameObject collectedCarrotsLabel = GameObject.Find("CollectedCarrotsLabel");
			NGUITools.SetActive(collectedCarrotsLabel, false);
		}

		gradeDefinitionConfig = Resources.Load("GradeDefinitionConfig") as SO_GradeDefinitionConfig;

		int currentLevelNumber = BMR2_GameManager.Instance.CurrentLevelNumber;
		// The map number is cast straight to OperatorType, so map numbers and operator values must
		// line up.
		OperatorType currentOperator = (OperatorType)BMR2_GameManager.Instance.CurrentMapNumber;
		List<SO_SkillDefinition> skillsList = BMR2_GameManager.Instance.LoadSkills();

		// Hidden by default and shown only when a skill matches below, so a level that no skill
		// covers shows no grade.
		NGUITools.SetActive(gradeGO, false);

		for (int i = 0; i < skillsList.Count; i++)
		{
			SO_SkillDefinition skillSO = skillsList[i];

			// The first skill that lists this level and belongs to this operator wins. The loop
			// breaks after it, so later matches are ignored.
			if (skillSO.Levels.Contains(currentLevelNumber) && skillSO.OperatorGroup == currentOperator)
			{
				NGUITools.SetActive(gradeGO, true);

				PopulateSkillDataForEndScreen(skillSO);
				break;
			}
		}
	}

	/// <summary>
	/// Fills the grade widget under gradeGO. It finds the child labels and sprite by name, so those
	/// children must exist, then derives the sprite and texts from the profile's stored percentage
	/// for this skill.
	/// </summary>
	private void PopulateSkillDataForEndScreen(SO_SkillDefinition skillSO)
	{
		SkillData skillData = gradeGO.GetComponent<SkillData>();
		skillData.skillSO = skillSO;
		UILabel opNameLabel = gradeGO.FindChildRecursive("OperationTypeTitle").GetComponent<UILabel>();
		UILabel gradeTextLabel = gradeGO.FindChildRecursive("GradeText").GetComponent<UILabel>();
		UILabel skillLetterLabel = gradeGO.FindChildRecursive("GradeLetter").GetComponent<UILabel>();
		UISprite skillSprite = gradeGO.FindChildRecursive("GradeSprite").GetComponent<UISprite>();
		bool userHasPlayedSkillLevels = BMR2_SaveDataManager.BMR2_ProfileData.HasPlayedSkillLevels(skillSO);
		// The stored value is rounded up before banding, e.g. 59.2 becomes 60.
		int percentage = Mathf.CeilToInt(BMR2_SaveDataManager.BMR2_ProfileData.GetSkillPercentage(skillSO));
		// forSkillSummary is false here, so played skills get the small ball sprites.
		skillSprite.spriteName = GetCorrectSpriteByPercentage(percentage, false, userHasPlayedSkillLevels);
		SetGradeTextAndGradeByPercentage(gradeTextLabel, skillLetterLabel, percentage, userHasPlayedSkillLevels);
		opNameLabel.text = Framework.Localizer.Localize(skillSO.SkillNameID);
	}

	/// <summary>
	/// Checks the config bands from very poor upward, and the first band containing the percentage
	/// supplies a colour that GetCorrectSprite turns into a name. For example, with very poor up to
	/// 20 and poor from 21 to 40, a value of 30 takes the poor colour. A value outside every band
	/// leaves the result empty, and an unplayed skill gets the big empty ball whatever
	/// forSkillSummary is.
	/// </summary>
	private string GetCorrectSpriteByPercentage(int percentage, bool forSkillSummary, bool userHasPlayedSkillLevels)
	{
		string resultSprite = string.Empty;

		if (userHasPlayedSkillLevels)
		{
			if (percentage <= gradeDefinitionConfig.veryPoorMaxSkillValue)
			{
				resultSprite = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.veryPoorColor);
			}
			else if(percentage >= gradeDefinitionConfig.poorMinSkillValue && percentage <= gradeDefinitionConfig.poorMaxSkillValue)
			{
				resultSprite = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.poorColor);
			}
			else if (percentage >= gradeDefinitionConfig.satisfactoryMinSkillValue && percentage <= gradeDefinitionConfig.satisfactoryMaxSkillValue)
			{
				resultSprite = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.satisfactoryColor);
			}
			else if (percentage >= gradeDefinitionConfig.goodMinSkillValue && percentage <= gradeDefinitionConfig.goodMaxSkillValue)
			{
				resultSprite = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.goodColor);
			}
			else if (percentage >= gradeDefinitionConfig.excellentMinSkillValue)
			{
				resultSprite = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.excellentColor);
			}
		}
		else
		{
			resultSprite = "skillBallBigEmpty";
		}

		return resultSprite;
	}

	/// <summary>
	/// Maps green to excellent, light green to good, yellow to satisfactory, orange to
	/// unsatisfactory and red to failing. It uses the Big variant for the skill summary and Small
	/// otherwise, and any other colour gives an empty string.
	/// </summary>
	private string GetCorrectSprite(bool forSkillSummary, GradeColor spriteColor)
	{
		string resultSprite = string.Empty;

		switch (spriteColor)
		{
		case GradeColor.Green:
			if (forSkillSummary)
			{
				resultSprite = "skillBallBigExcellent";
			}
			else
			{
				resultSprite = "skillBallSmallExcellent";
			}
			break;
		case GradeColor.LightGreen:
			if (forSkillSummary)
			{
				resultSprite = "skillBallBigGood";
			}
			else
			{
				resultSprite = "skillBallSmallGood";
			}
			break;
		case GradeColor.Yellow:
			if (forSkillSummary)
			{
				resultSprite = "skillBallBigSatisfactory";
			}
			else
			{
				resultSprite = "skillBallSmallSatisfactory";
			}
			break;
		case GradeColor.Orange:
			if (forSkillSummary)
			{
				resultSprite = "skillBallBigUnsatisfactory";
			}
			else
			{
				resultSprite = "skillBallSmallUnsatisfactory";
			}
			break;
		case GradeColor.Red:
			if (forSkillSummary)
			{
				resultSprite = "skillBallBigFailing";
			}
			else
			{
				resultSprite = "skillBallSmallFailing";
			}
			break;
		default:
				break;
		}

		return resultSprite;
	}

	/// <summary>
	/// Uses the same band order and limits as GetCorrectSpriteByPercentage, so the sprite and texts
	/// agree, and both chains have to be kept in step when bands change. A percentage outside every
	/// band leaves both labels as they were.
	/// </summary>
	private void SetGradeTextAndGradeByPercentage(UILabel gradeTextLabel, UILabel gradeLabel, int percentage, bool userHasPlayedSkillLevels)
	{
		if (userHasPlayedSkillLevels)
		{
			if (percentage <= gradeDefinitionConfig.veryPoorMaxSkillValue)
			{
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterVeryPoorLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextVeryPoorLocID);
			}
			else if (percentage >= gradeDefinitionConfig.poorMinSkillValue && percentage <= gradeDefinitionConfig.poorMaxSkillValue)
			{
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterPoorLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextPoorLocID);
			}
			else if (percentage >= gradeDefinitionConfig.satisfactoryMinSkillValue && percentage <= gradeDefinitionConfig.satisfactoryMaxSkillValue)
			{
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterSatisfactoryLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextSatisfactoryLocID);
			}
			else if (percentage >= gradeDefinitionConfig.goodMinSkillValue && percentage <= gradeDefinitionConfig.goodMaxSkillValue)
			{
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterGoodLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextGoodLocID);
			}
			else if (percentage >= gradeDefinitionConfig.excellentMinSkillValue)
			{
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterExcellentLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextExcellentLocID);
			}
		}
		else
		{
			// Unplayed skills show no letter, only the not-played text.
			gradeLabel.text = string.Empty;
			gradeTextLabel.text = Framework.Localizer.Localize("LABEL_SKILL_NOT_PLAYED");
		}
	}

	public override void OnRosetteClicked()
	{
		// In the race scene every exit path first tries the vehicle unlock once. If it unlocks a
		// vehicle, the click only shows its dialog and has to be repeated.
		bool unlockCompleted = true;
		if (Application.loadedLevelName != "menu")
		{
			if( !LevelStatus.Instance.VehicleUnlockAttempted )
			{
				unlockCompleted = false;
				if( !LevelStatus.Instance.TryToUnlockVehicle( ) )
				{
					// No vehicle unlocked, so no dialog to wait for.
					unlockCompleted = true;
				}
			}
		}

		if( unlockCompleted )
		{
			// Base
			base.OnRosetteClicked();
	
			// Show the progress screen:
			Framework.MenuManager.PushToMenuStack("EndScreenMenu");
			
			// In the menu scene the progress menu opens directly. From the race scene it is set as
			// the start menu and the menu scene is loaded.
			if (Application.loadedLevelName == "menu")
			{
				Framework.MenuManager.ActivateMenu("ProgressMenu");
			}
			else
			{
				Framework.MenuManager.StartWithMenu = "ProgressMenu";
				Application.LoadLevel("menu");
			}
		}
	}

	/// <summary>
	/// After the same unlock check as the rosette, the move to the map waits for the next
	/// Initialise if popups are shown, and otherwise happens at once. If the flag is already set, a
	/// further click skips the popups and goes straight to OnMenuSelected.
	/// </summary>
	public override void OnMenuButtonClicked()
	{
		bool unlockCompleted = true;
		if (Application.loadedLevelName != "menu")
		{
			if( !LevelStatus.Instance.VehicleUnlockAttempted )
			{
				unlockCompleted = false;
				if( !LevelStatus.Instance.TryToUnlockVehicle( ) )
				{
					// No vehicle unlocked, so no dialog to wait for.
					unlockCompleted = true;				
				}
			}
		}

		if( unlockCompleted )
		{
			if( goMenuOnActivate==false && ShowPopups() )
			{
				goMenuOnActivate = true;
			}
			else
			{
				OnMenuSelected();
			}
		}
	}

	/// <summary>
	/// Repeats the unlock check because it is also reached from Initialise. Once through, it runs
	/// the base menu handling, shows the loading screen and loads the menu scene with the map menu
	/// as its start menu.
	/// </summary>
	public void OnMenuSelected()
	{
		bool unlockCompleted = true;
		if (Application.loadedLevelName != "menu")
		{
			if( !LevelStatus.Instance.VehicleUnlockAttempted )
			{
				unlockCompleted = false;
				if( !LevelStatus.Instance.TryToUnlockVehicle( ) )
				{
					// No vehicle unlocked, so no dialog to wait for.
					unlockCompleted = true;				
				}
			}
		}

		if( unlockCompleted )
		{
			base.OnMenuButtonClicked();

			Framework.MenuManager.ActivateMenu("LoadingScreen");

			//Go to the level select screen
			Framework.MenuManager.StartWithMenu = "MapMenu";
			Application.LoadLevel("menu");
		}
	}

	public override void OnNextButtonClicked()
	{
		bool unlockCompleted = true;
		if (Application.loadedLevelName != "menu")
		{
			if( !LevelStatus.Instance.VehicleUnlockAttempted )
			{
				unlockCompleted = false;
				if( !LevelStatus.Instance.TryToUnlockVehicle( ) )
				{
					// No vehicle unlocked, so no dialog to wait for.
					unlockCompleted = true;
				}
			}
		}

		if( unlockCompleted )
		{
			// Base. 
			base.OnNextButtonClicked();

			// Start loading the next level!
			int nextLevelNumber = BMR2_GameManager.Instance.CurrentLevelNumber + 1;
			// A next level that exists but is locked skips the popups and goes straight to
			// OnNextButtonSelected, which opens the buy menu. IsLevelLocked is passed
			// nextLevelNumber - 1, e.g. 3 when moving from level 3 to 4.
			bool nextLevelBlocked = nextLevelNumber <= BMR2_GameManager.Instance.NumberOfLevels && BMR2_GameManager.Instance.IsLevelLocked(BMR2_GameManager.Instance.CurrentMapNumber, nextLevelNumber - 1);

			if( !nextLevelBlocked && goNextLevelOnActivate==false && ShowPopups() )
			{
				Debug.Log("EndScreenMenu: setting goNextLevelOnActivate!");
				goNextLevelOnActivate = true;
			}
			else
			{
				OnNextButtonSelected();
			}
		}
	}

	/// <summary>
	/// Past the last level (e.g. level 10 of 10 gives 11) the player returns to operator selection
	/// in the menu scene. Otherwise an unlocked next level starts, and a locked one opens the buy
	/// menu.
	/// </summary>
	public void OnNextButtonSelected()
	{
		int nextLevelNumber = BMR2_GameManager.Instance.CurrentLevelNumber + 1;
		if (nextLevelNumber > BMR2_GameManager.Instance.NumberOfLevels)
		{
			//Return to Operator Menu
			Framework.MenuManager.StartWithMenu = "OperatorSelectionMenu";
			Framework.MenuManager.ActivateMenu("LoadingScreen");
			Application.LoadLevel("menu");
		}
		else
		{
			if (BMR2_GameManager.Instance.IsLevelLocked(BMR2_GameManager.Instance.CurrentMapNumber, nextLevelNumber - 1) == false)
			{
				ActivateNextUnlockedLevel();
			}
			else
			{
				//Show the 'Please Buy' Menu here
				Framework.MenuManager.ActivateMenu("PleaseBuyMenu");
			}
		}
	}

	/// <summary>
	/// The theme lookup and TriggerLevelFPEvents use the next level number before
	/// CurrentLevelNumber is advanced, and the number is stored before the race scene loads. The
	/// analytics event reads like LevelLaunched:&lt;theme&gt;:Level4.
	/// </summary>
	public void ActivateNextUnlockedLevel()
	{
		int nextLevelNumber = BMR2_GameManager.Instance.CurrentLevelNumber + 1;
		LevelTheme nextLevelTheme = BMR2_GameManager.Instance.GetLevelTheme(nextLevelNumber);
		BMR2_GameManager.Instance.TriggerLevelFPEvents(nextLevelNumber);
		Framework.ThemeManager.SetTheme((int)nextLevelTheme);
		BMR2_GameManager.Instance.CurrentLevelNumber = nextLevelNumber;
		GA.API.Design.NewEvent("LevelLaunched:" + nextLevelTheme + ":Level" + nextLevelNumber);

		Framework.MenuManager.ActivateMenu("LoadingScreen");
		Application.LoadLevel("Race");
	}

	/// <summary>
	/// Unlike the other exits it does no vehicle unlock check, but like the menu button it holds
	/// the replay back until the next Initialise when popups are shown.
	/// </summary>
	public override void OnReplayButtonClicked()
	{
		if( goToReplayOnActivate==false && ShowPopups() )
		{
			goToReplayOnActivate = true;
		}
		else
		{
			OnReplaySelected();
		}
	}

	/// <summary>
	/// Back takes the same path as the menu button, including the unlock check and popups.
	/// </summary>
	public override void OnBackButtonClicked()
	{
		OnMenuButtonClicked();
	}

	/// <summary>
	/// Reloads the race scene without changing CurrentLevelNumber, so the same level runs again.
	/// </summary>
	private void OnReplaySelected()
	{
		base.OnReplayButtonClicked();

		Application.LoadLevel(("Race"));
	}

	public void SetSkillPercentageLabelString(string p_string)
	{
		SkillPercentageLabel.text = p_string;
	}
}
