/*
 * Fills in the money game end screen and handles its buttons. Initialise loads the grade
 * configuration and localized labels, then fills the grade widget from the saved profile's money
 * game percentage. That percentage, rounded up, is matched against the configured bands to choose
 * a colored sprite, a grade letter and a grade text, or a not-played state when the profile has no
 * money game data. The buttons load the menu scene or reload the game scene.
 */
using UnityEngine;

public class MoneyGameEndScreenMenu : IMenu {

	#region Public Fields

	public UILabel SkillPercentageLabel;
	public UILabel SkillTextLabel;
	public UILabel LevelCompletedLabel;
	public GameObject gradeGO;
	public SO_SkillDefinition MoneyGameSkillSO;

	#endregion
	
	#region Private Fields
		
	/// <summary>
	/// Loaded from Resources in Initialise; the band limits, colors and localization IDs used below
	/// all come from it.
	/// </summary>
	private SO_GradeDefinitionConfig gradeDefinitionConfig;
	private bool goMenuOnActivate = false;
	private bool goToReplayOnActivate = false;
	private bool goNextLevelOnActivate = false;

	#endregion
	
	#region IMenu Implementation
	
	 public override void Initialise() {
		gradeDefinitionConfig = Resources.Load("GradeDefinitionConfig") as SO_GradeDefinitionConfig;
		LevelCompletedLabel.text = Framework.Localizer.Localize("LABEL_MONEY_GAME_COMPLETED");
		SkillTextLabel.text = Framework.Localizer.Localize("LABEL_SKILL");

		// Must run after gradeDefinitionConfig is loaded, because the band checks read it.
		PopulateSkillDataForEndScreen(MoneyGameSkillSO);
    }

	private void PopulateSkillDataForEndScreen(SO_SkillDefinition skillSO) {

		SkillData skillData 		= gradeGO.GetComponent<SkillData>();
		skillData.skillSO 			= skillSO;
		
		UILabel operationTypeLabel 	= gradeGO.FindChildRecursive("OperationTypeTitle").GetComponent<UILabel>();
		UILabel gradeTextLabel 		= gradeGO.FindChildRecursive("GradeText").GetComponent<UILabel>();
		UILabel gradeLetterLabel 	= gradeGO.FindChildRecursive("GradeLetter").GetComponent<UILabel>();
		UISprite gradeSprite 		= gradeGO.FindChildRecursive("GradeSprite").GetComponent<UISprite>();

		bool userHasPlayedSkillLevels = BMR2_SaveDataManager.BMR2_ProfileData.HasPlayedMoneyGame();
		// Rounding up means a stored 79.2 is graded as 80.
		int percentageValue = Mathf.CeilToInt(BMR2_SaveDataManager.BMR2_ProfileData.GetMoneyGameSkillPercentage());
		
		// Passing false for forSkillSummary selects the small sprite names.
		gradeSprite.spriteName = GetCorrectSpriteByPercentage(percentageValue, false, userHasPlayedSkillLevels);
		SetGradeTextAndGradeByPercentage(gradeTextLabel, gradeLetterLabel, percentageValue, userHasPlayedSkillLevels);
		operationTypeLabel.text = Framework.Localizer.Localize(skillSO.SkillNameID);
	}
	
	string GetCorrectSpriteByPercentage(int percentage, bool forSkillSummary, bool userHasPlayedSkillLevels) {
		
		string spriteName = string.Empty;
		
		if (userHasPlayedSkillLevels) {
			// Bands are tested from lowest to highest; a percentage that falls between the
			// configured limits of two bands matches none and leaves the sprite name empty.
			if (percentage <= gradeDefinitionConfig.veryPoorMaxSkillValue) {
				spriteName = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.veryPoorColor);
			} else if (percentage >= gradeDefinitionConfig.poorMinSkillValue && percentage <= gradeDefinitionConfig.poorMaxSkillValue) {
				spriteName = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.poorColor);
			} else if (percentage >= gradeDefinitionConfig.satisfactoryMinSkillValue && percentage <= gradeDefinitionConfig.satisfactoryMaxSkillValue) {
				spriteName = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.satisfactoryColor);
			} else if (percentage >= gradeDefinitionConfig.goodMinSkillValue && percentage <= gradeDefinitionConfig.goodMaxSkillValue) {
				spriteName = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.goodColor);
			} else if (percentage >= gradeDefinitionConfig.excellentMinSkillValue) {
				spriteName = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.excellentColor);
			}
		} else {
			spriteName = "skillBallBigEmpty";
		}
		
		return spriteName;
	}
	
	/// <summary>
	/// Maps a grade color to a sprite name, big or small by forSkillSummary; any color not in the
	/// switch gives an empty name.
	/// </summary>
	string GetCorrectSprite(bool forSkillSummary, GradeColor spriteColor) {
		
		string spriteName = string.Empty;
		
		switch (spriteColor) {
			
			case GradeColor.Green:
				if (forSkillSummary) {
					spriteName = "skillBallBigExcellent";
				} else {
					spriteName = "skillBallSmallExcellent";
				}
			break;
		
			case GradeColor.LightGreen:
				if (forSkillSummary) {
					spriteName = "skillBallBigGood";
				} else {
					spriteName = "skillBallSmallGood";
				}
			break;
		
			case GradeColor.Yellow:
				if (forSkillSummary) {
					spriteName = "skillBallBigSatisfactory";
				} else {
					spriteName = "skillBallSmallSatisfactory";
				}
			break;
		
			case GradeColor.Orange:
				if (forSkillSummary) {
					spriteName = "skillBallBigUnsatisfactory";
				} else {
					spriteName = "skillBallSmallUnsatisfactory";
				}
			break;
		
			case GradeColor.Red:
				if (forSkillSummary) {
					spriteName = "skillBallBigFailing";
				} else {
					spriteName = "skillBallSmallFailing";
				}
			break;
		}
		
		return spriteName;
	}
	
	/// <summary>
	/// Uses the same bands as GetCorrectSpriteByPercentage, so letter, text and sprite agree; an
	/// unmatched percentage leaves both labels unchanged.
	/// </summary>
	void SetGradeTextAndGradeByPercentage(UILabel gradeTextLabel, UILabel gradeLabel, int percentage, bool userHasPlayedSkillLevels) {
		
		if (userHasPlayedSkillLevels) {
			if (percentage <= gradeDefinitionConfig.veryPoorMaxSkillValue) {
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterVeryPoorLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextVeryPoorLocID);
			} else if (percentage >= gradeDefinitionConfig.poorMinSkillValue && percentage <= gradeDefinitionConfig.poorMaxSkillValue) {
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterPoorLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextPoorLocID);
			} else if (percentage >= gradeDefinitionConfig.satisfactoryMinSkillValue && percentage <= gradeDefinitionConfig.satisfactoryMaxSkillValue) {
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterSatisfactoryLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextSatisfactoryLocID);
			} else if (percentage >= gradeDefinitionConfig.goodMinSkillValue && percentage <= gradeDefinitionConfig.goodMaxSkillValue) {
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterGoodLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextGoodLocID);
			} else if (percentage >= gradeDefinitionConfig.excellentMinSkillValue) {
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterExcellentLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextExcellentLocID);
			}
		} else {
			// With no money game played, the letter is blanked and a localized not-played text is
			// shown instead.
			gradeLabel.text = string.Empty;
			gradeTextLabel.text = Framework.Localizer.Localize("LABEL_SKILL_NOT_PLAYED");
		}
	}

	#endregion
	
	#region Private Methods
	
	/// <summary>
	/// MapMenu is pushed before the scene change so the progress menu opened at start has a screen
	/// to go back to.
	/// </summary>
	public void OnRosetteClicked() {
		
		Framework.MenuManager.PushToMenuStack("MapMenu");
		
		Framework.MenuManager.StartWithMenu = "ProgressMenu";
		Framework.MenuManager.ActivateMenu("LoadingScreen", false);
		Application.LoadLevel("menu");
	}

	public void OnMenuButtonClicked() {
		Framework.MenuManager.ActivateMenu("LoadingScreen", false);
		Framework.MenuManager.StartWithMenu = "MapMenu";
		Application.LoadLevel("menu");
	}
	
	/// <summary>
	/// Reloading the game scene runs Awake and Start again, so the game begins from the tutorial or
	/// menu check.
	/// </summary>
	public void OnReplayButtonClicked() {
		Application.LoadLevel("MoneyGame");
	}
	
	#endregion

	public void SetSkillPercentageLabelString (string p_string) {
		SkillPercentageLabel.text = p_string;
	}
}
