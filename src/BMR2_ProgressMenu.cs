/*
 * Builds the progress screen from the current profile's saved statistics. It fills summary labels,
 * a row of per-operation summary widgets and a grid of per-skill grade buttons. Initialise loads
 * the grade-band config before any grading, and the skill tab choice is kept in a static field, so
 * reopening the menu shows the last chosen tab. Grade buttons either start a level of their skill,
 * or open the clock or money scene, or offer the shop when the level is locked. Every path that
 * leaves the menu stops the "ProgressMenu" stopwatch and reports the elapsed time as an analytics
 * design event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GA;

public class BMR2_ProgressMenu : ProgressMenu
{
	/// <summary>
	/// Static caption labels paired with the value labels that Initialise fills from the profile.
	/// </summary>
	public UILabel totalPlayTimeLabel, totalPlayTimeValueLabel, numberOfLevelsPlayedLabel, numberOfLevelsPlayedValueLabel, answersLabel, answersValueLabel, skillAverageLabel, SkillAverageValueLabel;

	/// <summary>
	/// Total play time in hours, converted from the profile's stored seconds.
	/// </summary>
	private float totalPlayTime;
	private int totalNumberOfLevelsPlayed;
	private int totalRightAnswersGiven;
	private int totalAnswers;
	private float skillAveragePercentage;
	/// <summary>
	/// Levels won, shown as the numerator of the levels-played label.
	/// </summary>
	private int levelsWon = 0;

	/// <summary>
	/// Hidden in the inspector but still public; PopulateSkillGrid, ClearGrid and
	/// RefreshTableElements all dereference it, so it must be assigned before Initialise runs.
	/// </summary>
	[HideInInspector]
	public UIGrid skillsGrid;

	public GameObject rootTable;

	/// <summary>
	/// Initialise indexes entries 0 to 2, so this array needs at least three elements.
	/// </summary>
	public GameObject[] gradeTitleGOs;
	public UIButton[] skillTabButtons, skillTabButtonsSylvan;
	public GameObject gradePrefab;

	public UILabel progressMenuMultilineLabel;
	
	public GameObject skillSummaryRoot;
	public GameObject skillSummaryWidget;

	/// <summary>
	/// Static, so the selected tab survives between menu instances; it is cast to an int to match
	/// skill tab button indices and OperatorGroup values.
	/// </summary>
	private static OperatorType skillTabSelected;

	/// <summary>
	/// Running count of summary widgets; each one also picks the matching Placeholder child and
	/// suffixes the widget name.
	/// </summary>
	private int nSkillSummaryElements;

	/// <summary>
	/// Holds the band limits and colors used for grading; it must be loaded before any grade or
	/// sprite lookup.
	/// </summary>
	private SO_GradeDefinitionConfig gradeDefinitionConfig;


	public override void Initialise()
	{
		base.Initialise();
		
		// Runs before the config load because it only recolors and rescales tab buttons and needs
		// no grade data.
		UpdateTabButtons();

		gradeDefinitionConfig = Resources.Load("GradeDefinitionConfig") as SO_GradeDefinitionConfig;

		// Dividing by 3600 turns stored seconds into hours; for example 5400 becomes 1.5.
		totalPlayTime = Framework.SaveDataManager.CurrentProfile.TotalPlayTime / 3600f;
		totalNumberOfLevelsPlayed = Framework.SaveDataManager.CurrentProfile.TotalLevelsPlayed;
		totalRightAnswersGiven = BMR2_SaveDataManager.BMR2_ProfileData.TotalCorrectAnswers;
		totalAnswers = BMR2_SaveDataManager.BMR2_ProfileData.TotalAnswers;
		levelsWon = BMR2_SaveDataManager.BMR2_ProfileData.LevelsWon;

		// Only English and Finnish use the two-line title, and only when that label is wired;
		// every other case falls back to the single-line title.
		if(progressMenuMultilineLabel != null && (Framework.Localizer.GetCurrentLanguage() == "english" || Framework.Localizer.GetCurrentLanguage() == "finnish"))
		{
			progressMenuMultilineLabel.transform.parent.gameObject.SetActive(true);
			progressMenuLabel.gameObject.SetActive(false);
			
			progressMenuMultilineLabel.text = Framework.Localizer.Localize("TITLE_PROGRESS");

			// This label text is hardcoded, so we need to change it to LABEL_QUICK_LINKS (Quick links)
			// it was the left overs of a different menu
			progressMenuMultilineLabel.transform.parent.FindChild("Lower").GetComponent<UILabel>().text = Framework.Localizer.Localize("LABEL_QUICK_LINKS");
		}
		else
		{
			if(progressMenuMultilineLabel != null)
			{
				progressMenuMultilineLabel.transform.parent.gameObject.SetActive(false);
			}
			progressMenuLabel.gameObject.SetActive(true);
			
			progressMenuLabel.text = Framework.Localizer.Localize("TITLE_PROGRESS");
		}
		
		totalPlayTimeLabel.text = Framework.Localizer.Localize("LABEL_TOTAL_PLAY_TIME");
		numberOfLevelsPlayedLabel.text = Framework.Localizer.Localize("LABEL_NUMBER_OF_LEVELS_PLAYED");
		
		answersLabel.text = Framework.Localizer.Localize("LABEL_RIGHT_ANSWERS_GIVEN");
		
		skillAverageLabel.text = Framework.Localizer.Localize("LABEL_SKILL_AVERAGE");

		// All three title variants are hidden first, and then only entry 1 is re-enabled with the
		// "with select" text, so a reopened menu never shows a stale variant.
		NGUITools.SetActive(gradeTitleGOs[0], false);
		NGUITools.SetActive(gradeTitleGOs[1], false);
		NGUITools.SetActive(gradeTitleGOs[2], false);

		string titleID = "LABEL_SKILLS";
		GameObject titleGO = null;

		titleGO = gradeTitleGOs[1];
		titleID = "LABEL_SKILLS_WITH_SELECT";
		NGUITools.SetActive(titleGO, true);

		Transform titleTrans = titleGO.transform.FindChild("SkillsTitle");
		titleTrans.GetComponent<UILabel>().text = Framework.Localizer.Localize(titleID);

		// Summary widgets are grade-colored, so this must follow the config load above.
		PopulateSkillSummary();
		
		// Above ten hours the value is rounded to a whole number (12.4 shows as 12); at or below
		// it keeps one optional decimal (1.5 shows as 1.5, 2.0 as 2).
		if(totalPlayTime > 10f)
		{
			totalPlayTimeValueLabel.text = Mathf.RoundToInt(totalPlayTime).ToString() + Framework.Localizer.Localize("ABBREVIATION_HOUR");
		}
		else
		{
			totalPlayTimeValueLabel.text = totalPlayTime.ToString("0.#") + Framework.Localizer.Localize("ABBREVIATION_HOUR");
		}
		
		// Shown as won over played, for example 8/12.
		numberOfLevelsPlayedValueLabel.text = levelsWon.ToString() + "/" + totalNumberOfLevelsPlayed.ToString();
		
		answersValueLabel.text = totalRightAnswersGiven.ToString() + "/" + totalAnswers.ToString();

		// Guards against division by zero when nothing was answered; a zero count of right answers
		// also ends here and shows 0%.
		if(totalRightAnswersGiven > 0 && totalAnswers > 0)
		{
			float correctAnswerPercentage = ((float)totalRightAnswersGiven / totalAnswers) * 100f;
			// Rounded up, so 7 of 9 (77.78) shows as 78%.
			int correctAnswerPercentageRounded = Mathf.CeilToInt(correctAnswerPercentage);
			SkillAverageValueLabel.text = correctAnswerPercentageRounded.ToString() + "%";
		}
		else
		{
			SkillAverageValueLabel.text = "0%";
		}
		
		PopulateSkillGrid();

		// Repositioning comes last so the grid and table lay out the children just added.
		RefreshTableElements();
	}

	/// <summary>
	/// Rebuilds the skill grid for the selected tab. Clock and money skills are added whatever tab
	/// is selected. Any other skill is added only when its OperatorGroup matches the tab. Skills
	/// with no levels are skipped.
	/// </summary>
	private void PopulateSkillGrid()
	{
		ClearGrid(skillsGrid.gameObject);

		List<SO_SkillDefinition> skills = BMR2_GameManager.Instance.LoadSkills();

		// Sorted by asset name so the grid order stays stable between rebuilds.
		skills.Sort((SO_SkillDefinition aa, SO_SkillDefinition bb) => {
			return aa.name.CompareTo(bb.name);

		});
		// Collects distinct level numbers across all skills, including ones not shown on this tab,
		// to check that every level belongs to some skill.
		List<int> usedLevels = new List<int>();
		for(int ii = 0; ii < skills.Count; ++ii)
		{
			SO_SkillDefinition skill = skills[ii];

			if(skill.Levels.Count == 0)
				continue;

			foreach( int level in skill.Levels)
			{
				if(!usedLevels.Contains(level))
				{
					usedLevels.Add(level);
				}
			}


			if(skill.OperatorGroup == OperatorType.ClockGame)
			{
				PopulateClockGameSkillData(skill);
			}
			else if(skill.OperatorGroup == OperatorType.MoneyGame)
			{
				PopulateMoneyGameSkillData(skill);
			}
			else if(skill.OperatorGroup == skillTabSelected)
			{
				PopulateSkillData(skill);
			}

		}

		// Only logs a mismatch; the grid is still built from whatever skills exist.
		if(usedLevels.Count != BMR2_GameManager.Instance.NumberOfLevels)
		{
			Debug.LogError("ProgressMenu: incomplete skill definition for levels: "+usedLevels.Count+" != "+BMR2_GameManager.Instance.NumberOfLevels);
		}
	}

	/// <summary>
	/// Adds one grade button for a regular skill and grades it from the profile's percentage for
	/// that skill.
	/// </summary>
	private void PopulateSkillData(SO_SkillDefinition skillSO)
	{
		GameObject instantiatedGradeGO = NGUITools.AddChild(skillsGrid.gameObject, gradePrefab);

		if(instantiatedGradeGO)
		{
			// Named by sortID rather than the prefab name.
			instantiatedGradeGO.name = skillSO.sortID;
		}

		SkillData skillDataScript = instantiatedGradeGO.GetComponent<SkillData>();
		// Stored on the button so ClickToTrainButtonClicked can recover the skill from
		// UIButton.current.
		skillDataScript.skillSO = skillSO;
		
		// The prefab must contain children with these exact names, or GetComponent is called on a
		// missing object.
		UILabel skillTitleLabel = instantiatedGradeGO.FindChildRecursive("OperationTypeTitle").GetComponent<UILabel>();
		UILabel gradeTextLabel = instantiatedGradeGO.FindChildRecursive("GradeText").GetComponent<UILabel>();
		UILabel gradeLabel = instantiatedGradeGO.FindChildRecursive("GradeLetter").GetComponent<UILabel>();
		UILabel clickToTrainLabel = instantiatedGradeGO.FindChildRecursive("ClickToTrainLabel").GetComponent<UILabel>();
		UISprite gradeSprite = instantiatedGradeGO.FindChildRecursive("GradeSprite").GetComponent<UISprite>();

		// Add the event delegate
		EventDelegate.Add(instantiatedGradeGO.GetComponent<UIButton>().onClick, ClickToTrainButtonClicked);
		
		// Check the values
		bool hasPlayedLevelsWithOperator = BMR2_SaveDataManager.BMR2_ProfileData.HasPlayedSkillLevels(skillSO);
		// Rounded up before banding, so 59.2 is graded as 60.
		int skillPercentage = Mathf.CeilToInt(BMR2_SaveDataManager.BMR2_ProfileData.GetSkillPercentage(skillSO));
		
		// Get the correct sprite
		gradeSprite.spriteName = GetCorrectSpriteByPercentage(skillPercentage, false, hasPlayedLevelsWithOperator);
		
		// Set stuff
		SetGradeTextAndGradeByPercentage(gradeTextLabel, gradeLabel, skillPercentage, hasPlayedLevelsWithOperator);
		
		clickToTrainLabel.text = Framework.Localizer.Localize("LABEL_CLICK_TO_TRAIN");
		
		skillTitleLabel.text = Framework.Localizer.Localize(skillSO.SkillNameID);
	}

	/// <summary>
	/// Same layout as PopulateSkillData, but graded from the clock game's own played flag and
	/// percentage, and its click opens the clock game scene directly.
	/// </summary>
	private void PopulateClockGameSkillData(SO_SkillDefinition skillSO)
	{
		GameObject instantiatedGradeGO = NGUITools.AddChild(skillsGrid.gameObject, gradePrefab);
		
		if(instantiatedGradeGO)
		{
			instantiatedGradeGO.name = skillSO.sortID;
		}
		
		SkillData skillDataScript = instantiatedGradeGO.GetComponent<SkillData>();
		skillDataScript.skillSO = skillSO;
		
		UILabel skillTitleLabel = instantiatedGradeGO.FindChildRecursive("OperationTypeTitle").GetComponent<UILabel>();
		UILabel gradeTextLabel = instantiatedGradeGO.FindChildRecursive("GradeText").GetComponent<UILabel>();
		UILabel gradeLabel = instantiatedGradeGO.FindChildRecursive("GradeLetter").GetComponent<UILabel>();
		UILabel clickToTrainLabel = instantiatedGradeGO.FindChildRecursive("ClickToTrainLabel").GetComponent<UILabel>();
		UISprite gradeSprite = instantiatedGradeGO.FindChildRecursive("GradeSprite").GetComponent<UISprite>();
		
		// Add the event delegate
		EventDelegate.Add(instantiatedGradeGO.GetComponent<UIButton>().onClick, ClickToTrainClockGameButtonClicked);
		
		// Check the values
		bool hasPlayedClockGame = BMR2_SaveDataManager.BMR2_ProfileData.HasPlayedClockGame();
		int skillPercentage = Mathf.CeilToInt(BMR2_SaveDataManager.BMR2_ProfileData.GetClockGameSkillPercentage());
		
		// Get the correct sprite
		gradeSprite.spriteName = GetCorrectSpriteByPercentage(skillPercentage, false, hasPlayedClockGame);
		
		// Set stuff
		SetGradeTextAndGradeByPercentage(gradeTextLabel, gradeLabel, skillPercentage, hasPlayedClockGame);
		
		clickToTrainLabel.text = Framework.Localizer.Localize("LABEL_CLICK_TO_TRAIN");
		skillTitleLabel.text = Framework.Localizer.Localize(skillSO.SkillNameID);
	}
	
	/// <summary>
	/// Same layout again, using the money game's statistics and scene.
	/// </summary>
	private void PopulateMoneyGameSkillData(SO_SkillDefinition skillSO)
	{
		GameObject instantiatedGradeGO = NGUITools.AddChild(skillsGrid.gameObject, gradePrefab);
		
		if(instantiatedGradeGO)
		{
			instantiatedGradeGO.name = skillSO.sortID;
		}
		
		SkillData skillDataScript = instantiatedGradeGO.GetComponent<SkillData>();
		skillDataScript.skillSO = skillSO;
		
		UILabel skillTitleLabel = instantiatedGradeGO.FindChildRecursive("OperationTypeTitle").GetComponent<UILabel>();
		UILabel gradeTextLabel = instantiatedGradeGO.FindChildRecursive("GradeText").GetComponent<UILabel>();
		UILabel gradeLabel = instantiatedGradeGO.FindChildRecursive("GradeLetter").GetComponent<UILabel>();
		UILabel clickToTrainLabel = instantiatedGradeGO.FindChildRecursive("ClickToTrainLabel").GetComponent<UILabel>();
		UISprite gradeSprite = instantiatedGradeGO.FindChildRecursive("GradeSprite").GetComponent<UISprite>();
		
		// Add the event delegate
		EventDelegate.Add(instantiatedGradeGO.GetComponent<UIButton>().onClick, ClickToTrainMoneyGameButtonClicked);
		
		// Check the values
		bool hasPlayedMoneyGame = BMR2_SaveDataManager.BMR2_ProfileData.HasPlayedMoneyGame();
		int skillPercentage = Mathf.CeilToInt(BMR2_SaveDataManager.BMR2_ProfileData.GetMoneyGameSkillPercentage());
		
		// Get the correct sprite
		gradeSprite.spriteName = GetCorrectSpriteByPercentage(skillPercentage, false, hasPlayedMoneyGame);
		
		// Set stuff
		SetGradeTextAndGradeByPercentage(gradeTextLabel, gradeLabel, skillPercentage, hasPlayedMoneyGame);
		
		clickToTrainLabel.text = Framework.Localizer.Localize("LABEL_CLICK_TO_TRAIN");
		skillTitleLabel.text = Framework.Localizer.Localize(skillSO.SkillNameID);
	}

	/// <summary>
	/// Stops the menu stopwatch and reports the time spent before the scene load leaves the menu.
	/// </summary>
	private void ClickToTrainClockGameButtonClicked()
	{
		int duration = StopWatchSingleton.Instance.StopTimer("ProgressMenu");
		GA.API.Design.NewEvent("PlayerProgress:TimeSpent", duration);
		Application.LoadLevel("ClockGame");
	}
	
	private void ClickToTrainMoneyGameButtonClicked()
	{
		int duration = StopWatchSingleton.Instance.StopTimer("ProgressMenu");
		GA.API.Design.NewEvent("PlayerProgress:TimeSpent", duration);
		Application.LoadLevel("MoneyGame");
	}

	/// <summary>
	/// Restyles the skill tabs. The selected tab is white and pulses between scales 1.03 and 1.13;
	/// the others are mid grey and pulse between 0.97 and 1.03.
	/// </summary>
	private void UpdateTabButtons()
	{

		UIButton[] buttons = skillTabButtons;

		// Activates the shared parent of the tab buttons, which Initialise relies on to make the
		// tabs visible.
		NGUITools.SetActive(buttons[0].transform.parent.gameObject, true);

		for(int ii = 0; ii < buttons.Length; ++ii)
		{
			// Button index ii is compared with the tab's enum value, so the array order must match
			// OperatorType.
			Color col = ii == (int)skillTabSelected ? Color.white : new Color(0.5f, 0.5f, 0.5f);

			buttons[ii].defaultColor = col;

			// A TweenColor is added when absent so its value can be forced below; it stays
			// disabled so the color does not animate.
			if( buttons[ii].tweenTarget.GetComponent<TweenColor>() == null)
			{
				buttons[ii].tweenTarget.AddComponent<TweenColor>().enabled = false;
			}

			buttons[ii].tweenTarget.GetComponent<TweenColor>().value = col;
			buttons[ii].tweenTarget.GetComponent<TweenColor>().enabled = false;

			buttons[ii].transform.FindChild("Fg").GetComponent<UIWidget>().color = col;

			Vector2 scale = ii != (int)skillTabSelected  ? new Vector2(0.97f, 1.03f) : new Vector2(1.03f, 1.13f);

			// Every tab button's tweenTarget must already carry a TweenScale; only TweenColor is
			// added on demand.
			buttons[ii].tweenTarget.GetComponent<TweenScale>().from = new Vector3(scale.x, scale.x, scale.x);
			buttons[ii].tweenTarget.GetComponent<TweenScale>().to = new Vector3(scale.y, scale.y, scale.y);

			buttons[ii].tweenTarget.GetComponent<TweenScale>().value = new Vector3(scale.x, scale.x, scale.x);
		}
	}

	/// <summary>
	/// Rebuilds the summary row with one widget per operation, placed at Placeholder1, Placeholder2
	/// and so on in call order.
	/// </summary>
	private void PopulateSkillSummary()
	{
		NGUITools.SetActive(skillSummaryRoot, true);
		
		skillSummaryRoot.FindChildRecursive("SkillSummaryTitleLabel").GetComponent<UILabel>().text = Framework.Localizer.Localize("LABEL_SKILL_SUMMARY");
		
		// Load all the skill-widgets that have been previously created
		// and destroy them
		// Keep in mind that resolution might have changed via orientation change
		// Find out how many skill-widgets we have that have been previously created
		List<Transform> skillWidgetList = new List<Transform>();
		// Only children whose names contain "SkillSummaryWidget" are removed, so the title,
		// placeholders and background survive the rebuild.
		foreach(Transform child in skillSummaryRoot.transform)
		{
			if(child.name.Contains("SkillSummaryWidget"))
			{
				skillWidgetList.Add(child);
			}
		}
		
		// Destroy all the widgets in the list
		
		while(skillWidgetList.Count > 0)
		{
			UnityEngine.Object.Destroy(skillWidgetList[skillWidgetList.Count - 1].gameObject);
			skillWidgetList.RemoveAt(skillWidgetList.Count - 1);
		}

		// Reset before adding, because AddAndPopulateSkillSummaryElement increments first and uses
		// the new value as a 1-based placeholder index.
		nSkillSummaryElements = 0;
		// Count the operations that exist
		{
			AddAndPopulateSkillSummaryElement(OperationType.Plus, skillSummaryRoot);
		}
		
		{
			AddAndPopulateSkillSummaryElement(OperationType.Minus, skillSummaryRoot);
		}
		
		{
			AddAndPopulateSkillSummaryElement(OperationType.Multiply, skillSummaryRoot);
		}
		
		{
			AddAndPopulateSkillSummaryElement(OperationType.Divide, skillSummaryRoot);
		}
		{
			AddAndPopulateSkillSummaryElement(OperationType.Fraction, skillSummaryRoot);
		}
		{
			AddAndPopulateSkillSummaryElement(OperationType.Equation, skillSummaryRoot);
		}
		
		// If the amount of elements is uneven, we need to reposition "SkillSummaryWidget2"  to be to the middle.
		if(nSkillSummaryElements % 2 != 0)
		{

			UnityEngine.Transform placeholder1Trans = skillSummaryRoot.transform.FindChildRecursive("Placeholder1");
			UnityEngine.Transform placeholder2Trans = skillSummaryRoot.transform.FindChildRecursive("Placeholder2");
			
			float middlePos = (placeholder1Trans.localPosition.x + placeholder2Trans.localPosition.x) / 2f;

			UnityEngine.Transform skillWidgetTrans = skillSummaryRoot.transform.FindChildRecursive(skillSummaryWidget.name + "(Clone)" + nSkillSummaryElements.ToString());
			UnityEngine.Vector3 widgetPos = skillWidgetTrans.localPosition;

			widgetPos.x = middlePos;

			skillWidgetTrans.localPosition = widgetPos;

		}    
	}
	
	/// <summary>
	/// Instantiates one summary widget, places it, titles it and colors it from the profile's
	/// correct-answer percentage for the operation.
	/// </summary>
	private void AddAndPopulateSkillSummaryElement(OperationType operationType, GameObject skillSummaryGO)
	{
		nSkillSummaryElements++;

		bool hasPlayedLevelsWithOperator = BMR2_SaveDataManager.BMR2_ProfileData.HasPlayedLevelsWithOperator(operationType);
		
		// Placed at the placeholder's world position, so the matching Placeholder child must exist
		// for each count reached.
		GameObject instantiatedSkillWidget = Instantiate(skillSummaryWidget, skillSummaryGO.FindChildRecursive("Placeholder" + nSkillSummaryElements.ToString()).transform.position, Quaternion.identity) as GameObject;
		instantiatedSkillWidget.transform.parent = skillSummaryGO.transform;
		// Restores the prefab's local scale after reparenting.
		instantiatedSkillWidget.transform.localScale = skillSummaryWidget.transform.localScale;

		// Instantiate already appends "(Clone)", so the name becomes "…(Clone)3" for the third
		// widget, which is the form PopulateSkillSummary searches for.
		instantiatedSkillWidget.name += nSkillSummaryElements.ToString();
		// The key is built from the enum name, for example LABEL_Plus; escaped "\n" sequences in
		// the localized text become real line breaks.
		instantiatedSkillWidget.FindChildRecursive("TitleLabel").GetComponent<UILabel>().text = Framework.Localizer.Localize("LABEL_" + operationType.ToString()).Replace("\\n", "\n");
		
		UILabel percentageLabel = instantiatedSkillWidget.FindChildRecursive("PercentageLabel").GetComponent<UILabel>();
		UISprite pictureSprite = instantiatedSkillWidget.FindChildRecursive("Sprite").GetComponent<UISprite>();
		
		// Get the percentage
		int automaticSkillAverage = Mathf.CeilToInt(BMR2_SaveDataManager.BMR2_ProfileData.GetCorrectAnswerPercentage(operationType));
		
		PopulateSkillSummaryPercentage(pictureSprite, percentageLabel, automaticSkillAverage, hasPlayedLevelsWithOperator);

		// Re-anchored on every call, so after the last call the background's bottom edge follows
		// the last widget added.
		skillSummaryGO.FindChildRecursive("Background").GetComponent<UISprite>().bottomAnchor.target = instantiatedSkillWidget.transform;
	}

	/// <summary>
	/// An unplayed operation shows "-" and the empty big ball. A played one shows the rounded
	/// percentage and a big ball in its band's color.
	/// </summary>
	private void PopulateSkillSummaryPercentage(UISprite sprite, UILabel label, int percentage, bool hasPlayedCalculations = true)
	{
		if(!hasPlayedCalculations)
		{
			label.text = "-";
			sprite.spriteName = "skillBallBigEmpty";
		}
		else
		{
			label.text = percentage.ToString() + "%";
			sprite.spriteName = GetCorrectSpriteByPercentage(percentage, true, hasPlayedCalculations);
		}
	}
	
	/// <summary>
	/// Picks the grade letter and grade text from the config bands, checked from lowest to highest.
	/// A percentage in a gap between a band's max and the next band's min matches no branch and
	/// leaves both labels as they were. An unplayed skill clears the letter and shows the
	/// not-played text.
	/// </summary>
	private void SetGradeTextAndGradeByPercentage(UILabel gradeTextLabel, UILabel gradeLabel, int percentage, bool userHasPlayedSkillLevels)
	{
		if(userHasPlayedSkillLevels)
		{
			if(percentage <= gradeDefinitionConfig.veryPoorMaxSkillValue)
			{
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterVeryPoorLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextVeryPoorLocID);
			}
			else if(percentage >= gradeDefinitionConfig.poorMinSkillValue && percentage <= gradeDefinitionConfig.poorMaxSkillValue)
			{
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterPoorLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextPoorLocID);
			}
			else if(percentage >= gradeDefinitionConfig.satisfactoryMinSkillValue && percentage <= gradeDefinitionConfig.satisfactoryMaxSkillValue)
			{
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterSatisfactoryLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextSatisfactoryLocID);
			}
			else if(percentage >= gradeDefinitionConfig.goodMinSkillValue && percentage <= gradeDefinitionConfig.goodMaxSkillValue)
			{
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterGoodLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextGoodLocID);
			}
			else if(percentage >= gradeDefinitionConfig.excellentMinSkillValue)
			{
				gradeLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeLetterExcellentLocID);
				gradeTextLabel.text = Framework.Localizer.Localize(gradeDefinitionConfig.gradeTextExcellentLocID);
			}
			
		}
		else
		{
			gradeLabel.text = string.Empty;
			gradeTextLabel.text = Framework.Localizer.Localize("LABEL_SKILL_NOT_PLAYED");
		}
	}
	
	/// <summary>
	/// Uses the same band checks as SetGradeTextAndGradeByPercentage, so a button's ball and its
	/// letter agree. A percentage matching no band returns an empty name.
	/// </summary>
	private string GetCorrectSpriteByPercentage(int percentage, bool forSkillSummary, bool userHasPlayedSkillLevels)
	{
		string spriteName = string.Empty;
		
		if(userHasPlayedSkillLevels)
		{
			if(percentage <= gradeDefinitionConfig.veryPoorMaxSkillValue)
			{
				spriteName = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.veryPoorColor);
			}
			else if(percentage >= gradeDefinitionConfig.poorMinSkillValue && percentage <= gradeDefinitionConfig.poorMaxSkillValue)
			{
				spriteName = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.poorColor);
			}
			else if(percentage >= gradeDefinitionConfig.satisfactoryMinSkillValue && percentage <= gradeDefinitionConfig.satisfactoryMaxSkillValue)
			{
				spriteName = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.satisfactoryColor);
			}
			else if(percentage >= gradeDefinitionConfig.goodMinSkillValue && percentage <= gradeDefinitionConfig.goodMaxSkillValue)
			{
				spriteName = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.goodColor);
			}
			else if(percentage >= gradeDefinitionConfig.excellentMinSkillValue)
			{
				spriteName = GetCorrectSprite(forSkillSummary, gradeDefinitionConfig.excellentColor);
			}
		}
		else
		{
			spriteName = "skillBallBigEmpty";
		}
		
		return spriteName;
	}
	
	/// <summary>
	/// Maps a band color to the big summary ball or the small grid ball; an unlisted color returns
	/// an empty name.
	/// </summary>
	private string GetCorrectSprite(bool forSkillSummary, GradeColor spriteColor)
	{
		string spriteName = string.Empty;
		
		
		switch(spriteColor)
		{
		case GradeColor.Green:
			if(forSkillSummary)
			{
				spriteName = "skillBallBigExcellent";
			}
			else
			{
				spriteName = "skillBallSmallExcellent";
			}
			break;
		case GradeColor.LightGreen:
			if(forSkillSummary)
			{
				spriteName = "skillBallBigGood";
			}
			else
			{
				spriteName = "skillBallSmallGood";
			}
			break;
		case GradeColor.Yellow:
			if(forSkillSummary)
			{
				spriteName = "skillBallBigSatisfactory";
			}
			else
			{
				spriteName = "skillBallSmallSatisfactory";
			}
			break;
		case GradeColor.Orange:
			if(forSkillSummary)
			{
				spriteName = "skillBallBigUnsatisfactory";
			}
			else
			{
				spriteName = "skillBallSmallUnsatisfactory";
			}
			break;
		case GradeColor.Red:
			if(forSkillSummary)
			{
				spriteName = "skillBallBigFailing";
			}
			else
			{
				spriteName = "skillBallSmallFailing";
			}
			break;
		default:
			break;
		}
		
		return spriteName;
	}
	
	/// <summary>
	/// Trains the skill on the clicked button by launching its weakest level. When that level is
	/// locked, it offers the shop instead.
	/// </summary>
	public void ClickToTrainButtonClicked()
	{
		SO_SkillDefinition skillSO = UIButton.current.gameObject.GetComponent<SkillData>().skillSO;
		int levelNumber = GetLevelWithLowestSkillPercentage(skillSO);

		// IsLevelLocked takes the map index and a zero-based level, while levelNumber is 1-based,
		// hence the subtraction.
		if(!BMR2_GameManager.Instance.IsLevelLocked((int)skillSO.OperatorGroup,levelNumber - 1))
		{
			int duration = StopWatchSingleton.Instance.StopTimer("ProgressMenu");
			GA.API.Design.NewEvent("PlayerProgress:TimeSpent", duration);

			// The current level and map are set before the theme lookup and the launch event,
			// which both read CurrentLevelNumber.
			BMR2_GameManager.Instance.CurrentLevelNumber = levelNumber;
			BMR2_GameManager.Instance.CurrentMapNumber = (int)skillSO.OperatorGroup;
			LevelTheme theme = BMR2_GameManager.Instance.GetLevelTheme(BMR2_GameManager.Instance.CurrentLevelNumber);
			GA.API.Design.NewEvent("LevelLaunched:"+theme.ToString()+":Level"+BMR2_GameManager.Instance.CurrentLevelNumber);

			Framework.GameManager.LoadLevelAndSetSaveDataFlag("Race", true);
		}
		else
		{
			NotMonetizedDialog dialog = Framework.MenuManager.CreateDialog(DialogType.NotMonetizedPopup, string.Empty) as NotMonetizedDialog;
			dialog.Title = Framework.Localizer.Localize("DIALOG_NOT_MONETIZED_TITLE");
			dialog.Message = Framework.Localizer.Localize("DIALOG_NOT_MONETIZED_MESSAGE");
			dialog.GoToShopToBuyText = Framework.Localizer.Localize("DIALOG_NOT_MONETIZED_BUTTON");
			dialog.GoToShopAction = GoToShopAction;
			
			Framework.MenuManager.ShowDialog(dialog);

		}

	}

	/// <summary>
	/// Hooked to the locked-level dialog. It reports the time spent on the menu, then opens the
	/// shop on its themes window.
	/// </summary>
	public void GoToShopAction()
	{
		int duration = StopWatchSingleton.Instance.StopTimer("ProgressMenu");
		GA.API.Design.NewEvent("PlayerProgress:TimeSpent", duration);

		Framework.MenuManager.ActivateMenu("ShopMenu", true, new object[]{"ThemesWindow"}, true);
	}

	public void OnSkillTabButtonClicked()
	{
		// The tab is read from the button name after the "Button" prefix, minus one, so "Button3"
		// selects OperatorType value 2.
		int index = int.Parse(UIButton.current.gameObject.name.Substring("Button".Length)) - 1;

		skillTabSelected = (OperatorType)index;

		// Tabs are restyled and the grid rebuilt and relaid out in the same order Initialise uses.
		UpdateTabButtons();
		PopulateSkillGrid();
		RefreshTableElements();
	}
	
	/// <summary>
	/// Returns the skill level with the lowest saved percentage. The first level seeds the minimum
	/// and a later level replaces it only when strictly lower, so ties keep the earliest: levels
	/// [4, 7, 9] at 80, 55 and 55 give 7. An empty list logs and returns 0, which also triggers the
	/// invalid-level log.
	/// </summary>
	private int GetLevelWithLowestSkillPercentage(SO_SkillDefinition skillData)
	{
		if(skillData.Levels.Count <= 0)
		{
			Debug.LogError("BMR2_ProgressMenu: level list for given skill SO is empty. Make sure there is levels for all the skill SO's");
		}

		int levelWithLowestPercentage = 0;
		float lowestPercentage = 0f;
		
		for(int index = 0; index < skillData.Levels.Count; ++index)
		{
			// Find the lowest
			if(index == 0)
			{
				lowestPercentage = BMR2_SaveDataManager.BMR2_ProfileData.GetSkillPercentageForLevel(skillData.OperatorGroup, skillData.Levels[index]);
				levelWithLowestPercentage = skillData.Levels[index];
			}
			else
			{
				float currentLevelPercentage = BMR2_SaveDataManager.BMR2_ProfileData.GetSkillPercentageForLevel(skillData.OperatorGroup, skillData.Levels[index]);

				if(currentLevelPercentage < lowestPercentage)
				{
					lowestPercentage = currentLevelPercentage;
					levelWithLowestPercentage = skillData.Levels[index];
				}
			}
		}

		if(levelWithLowestPercentage <= 0)
		{
			Debug.LogError("BMR2_ProgressMenu: Invalid level number.");
		}
		
		return levelWithLowestPercentage;
	}

	private void CleanUpGrids()
	{
		

	}

	/// <summary>
	/// Setting repositionNow makes NGUI lay out the grid and table on its next update, after the
	/// children change.
	/// </summary>
	private void RefreshTableElements()
	{
		
		skillsGrid.GetComponent<UIGrid>().repositionNow = true;
		rootTable.GetComponent<UITable>().repositionNow = true;
	}

	
	/// <summary>
	/// Copies the children into a list before destroying them, so the loop is not walking the
	/// transform while its children are being removed.
	/// </summary>
	private void ClearGrid(GameObject grid)
	{


		
		List<Transform> children = new List<Transform>();
		foreach(Transform child in grid.transform)
		{
			children.Add(child);
		}
		
		foreach(Transform child in children)
		{
			NGUITools.Destroy(child.gameObject);
		}
	}

}
