using System.Linq;
using UnityEngine;

/// <summary>
/// End screen menu that is displayed right after all exercises are completed
/// </summary>
public class ClockGameEndScreenMenu : IMenu
{
    public UILabel LevelCompletedLabel;
    public UILabel SkillPercentageLabel;
    public UILabel SkillTextLabel;
    public GameObject gradeGO;
    public SO_SkillDefinition ClockGameSkillSO;

	private SO_GradeDefinitionConfig gradeDefinitionConfig;
	
    // flags
    private bool goMenuOnActivate;
    private bool goToReplayOnActivate;
    private bool goNextLevelOnActivate;
	
    /// <summary>
    /// Initialize this instance
    /// </summary>
    public override void Initialise()
    {
		// The config asset is loaded by name from a Resources folder; grading below fails if it is
		// absent.
		gradeDefinitionConfig = Resources.Load("GradeDefinitionConfig") as SO_GradeDefinitionConfig;

        LevelCompletedLabel.text = Framework.Localizer.Localize("LABEL_CLOCK_GAME_COMPLETED");
		SkillTextLabel.text = Framework.Localizer.Localize("LABEL_SKILL");
		
        PopulateSkillDataForEndScreen(ClockGameSkillSO);
    }

    /// <summary>
    /// Populates the properties of given skill definition and drawsit to the end screen
    /// </summary>
    private void PopulateSkillDataForEndScreen(SO_SkillDefinition skillSO)
    {
        // gradeGO must have a SkillData component and children named OperationTypeTitle,
        // GradeText, GradeLetter and GradeSprite.
        SkillData skillData = gradeGO.GetComponent<SkillData>();
        skillData.skillSO = skillSO;
        UILabel gradeTitle = gradeGO.FindChildRecursive("OperationTypeTitle").GetComponent<UILabel>();
        UILabel gradeText = gradeGO.FindChildRecursive("GradeText").GetComponent<UILabel>();
        UILabel gradeLetter = gradeGO.FindChildRecursive("GradeLetter").GetComponent<UILabel>();
        UISprite gradeSprite = gradeGO.FindChildRecursive("GradeSprite").GetComponent<UISprite>();
        
        bool userHasPlayedClockGame = BMR2_SaveDataManager.BMR2_ProfileData.HasPlayedClockGame();
        // The percentage is rounded up, so 59.1 becomes 60 and falls in whichever band contains
        // 60.
        int clockGameSkillPercentage = Mathf.CeilToInt(BMR2_SaveDataManager.BMR2_ProfileData.GetClockGameSkillPercentage());
        // false selects the small sprite names.
        gradeSprite.spriteName = GetCorrectSpriteByPercentage(clockGameSkillPercentage, false, userHasPlayedClockGame); 
        SetGradeTextAndGradeByPercentage(gradeText, gradeLetter, clockGameSkillPercentage, userHasPlayedClockGame);
        gradeTitle.text = Framework.Localizer.Localize(skillSO.SkillNameID);
    }
	
	/// <summary>
	/// Returns the name of sprite that has to be applied to blobs depending on the given percentage
	/// </summary>
	/// <param name="percentage">Blob percentage fetched from skill SO</param>
	/// <param name="forSkillSummary">
	/// True if the sprite is gonna be used in skill summary screen, false if it's used for skill button.
	/// This is needed because those sprites have different naming conventions.
	/// </param>
	/// <param name="userHasPlayedSkillLevels">Whether the user has ever played the skill or not</param>
	private string GetCorrectSpriteByPercentage(int percentage, bool forSkillSummary, bool userHasPlayedSkillLevels) {
		string returnValue = string.Empty;
		if (userHasPlayedSkillLevels) {
			// Bands are checked in order; a percentage that falls between one band's max and the
			// next band's min matches none and leaves the empty string.
			if(percentage <= gradeDefinitionConfig.veryPoorMaxSkillValue) {
                returnValue = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.veryPoorColor);
			} else if(percentage >= gradeDefinitionConfig.poorMinSkillValue && percentage <= gradeDefinitionConfig.poorMaxSkillValue) {
                returnValue = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.poorColor);
			} else if(percentage >= gradeDefinitionConfig.satisfactoryMinSkillValue && percentage <= gradeDefinitionConfig.satisfactoryMaxSkillValue) {
                returnValue = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.satisfactoryColor);
			} else if(percentage >= gradeDefinitionConfig.goodMinSkillValue && percentage <= gradeDefinitionConfig.goodMaxSkillValue) {
                returnValue = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.goodColor);
			} else if(percentage >= gradeDefinitionConfig.excellentMinSkillValue) {
                returnValue = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.excellentColor);
			}
		} else {
			// A player who has never played gets the empty big ball whichever sprite size was
			// asked for.
			returnValue = "skillBallBigEmpty";
		}
		return returnValue;
	}
	
	/// <summary>
	/// Returns the correct sprite string based on the color 
	/// </summary>
	private string GetCorrectSprite (bool forSkillSummary, GradeColor spriteColor){
		string returnValue = string.Empty;
		switch (spriteColor) {
		case GradeColor.Green:
			if(forSkillSummary) {
				returnValue = "skillBallBigExcellent";
			} else { 
				returnValue = "skillBallSmallExcellent";
			}
			break;
		case GradeColor.LightGreen:
			if(forSkillSummary) {
				returnValue = "skillBallBigGood";
			} else { 
				returnValue = "skillBallSmallGood";
			}
			break;
		case GradeColor.Yellow:
			if(forSkillSummary) {
				returnValue = "skillBallBigSatisfactory";
			} else { 
				returnValue = "skillBallSmallSatisfactory";
			}
			break;
		case GradeColor.Orange:
			if(forSkillSummary) {
				returnValue = "skillBallBigUnsatisfactory";
			} else { 
				returnValue = "skillBallSmallUnsatisfactory";
			}
			break;
		case GradeColor.Red:
			if(forSkillSummary) {
				returnValue = "skillBallBigFailing";
			} else { 
				returnValue = "skillBallSmallFailing";
			}
			break;
		}
		return returnValue;
	}
	
	/// <summary>
	/// Sets the grade letter and the text element above it depending on the percentage
	/// </summary>
	/// <param name="percentage">The blob percentage fetched from the skill SO</param>
	/// <param name="userHasPlayedSkillLevels">Whether the user has ever played the skill or not</param>
	private void SetGradeTextAndGradeByPercentage (UILabel gradeTextLabel, UILabel gradeLabel, int percentage, bool userHasPlayedSkillLevels) {
		// Uses the same band thresholds as the sprite choice, so letter, text and color stay
		// consistent; a percentage in a gap leaves both labels unchanged.
		if (userHasPlayedSkillLevels) {
			if(percentage <= gradeDefinitionConfig.veryPoorMaxSkillValue) {
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterVeryPoorLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextVeryPoorLocID);
			} else if(percentage >= gradeDefinitionConfig.poorMinSkillValue && percentage <= gradeDefinitionConfig.poorMaxSkillValue) {
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterPoorLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextPoorLocID);
			} else if(percentage >= gradeDefinitionConfig.satisfactoryMinSkillValue && percentage <= gradeDefinitionConfig.satisfactoryMaxSkillValue) {
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterSatisfactoryLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextSatisfactoryLocID);
			} else if(percentage >= gradeDefinitionConfig.goodMinSkillValue && percentage <= gradeDefinitionConfig.goodMaxSkillValue) {
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterGoodLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextGoodLocID);
			} else if(percentage >= gradeDefinitionConfig.excellentMinSkillValue) {
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterExcellentLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextExcellentLocID);
			}
		} else {
			gradeLabel.text = string.Empty;
			gradeTextLabel.text = Framework.Localizer.Localize("LABEL_SKILL_NOT_PLAYED");
		}
	}
	
    #region UI callbacks
    public void OnRosetteClicked()
    {
        // MapMenu is pushed before loading so that going back from ProgressMenu returns to the
        // map.
        Framework.MenuManager.PushToMenuStack("MapMenu");
        Framework.MenuManager.StartWithMenu = "ProgressMenu";
        Framework.MenuManager.ActivateMenu("LoadingScreen", false);
        // LoadLevel replaces the current scene, so the menu settings above must be set before this
        // call.
        Application.LoadLevel("menu");
    }

    public void OnMenuButtonClicked()
    {
        Framework.MenuManager.ActivateMenu("LoadingScreen", false);
        Framework.MenuManager.StartWithMenu = "MapMenu";
        Application.LoadLevel("menu");
        Framework.MenuManager.ActivateMenu("LoadingScreen", false);
    }

    public void OnReplayButtonClicked()
    {
        // Replay reloads the whole scene, which resets round count and score through a fresh
        // ClockGame.
        Application.LoadLevel("ClockGame");
    }
    #endregion

    public void SetSkillPercentageLabelString(string p_string)
    {
        SkillPercentageLabel.text = p_string;
    }
}
