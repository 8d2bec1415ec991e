/*
 * Tracks one race level: the question and fence pairs, the player's answers, the on-screen
 * question panel and the end-of-race rewards. AddQuestionAndFence registers questions and fences
 * in matching order. After Start, CheckFenceDistance polls the bunny's position, lights the
 * current fence and slides the matching question in. Fence selections report back through
 * PlayerAnsweredRight and PlayerAnsweredWrong, where only the first answer per fence is recorded
 * and only a right one moves on to the next fence. RaceFinished turns the answer ratio into a star
 * rating, saves profile statistics, opens the end screen and starts the carrot and vehicle reward
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelStatus : MonoBehaviour
{
    static LevelStatus instance;

    /// <summary>
    /// Parallel with fences: question i belongs to fence i.
    /// </summary>
    public List<MultipleChoiceQuestion> levelQuestions = new List<MultipleChoiceQuestion>();
    public List<GameObject> fences = new List<GameObject>();
    public int rightAnswers = 0;
    public int wrongAnswers = 0;
    /// <summary>
    /// Updated on every poll as the distance from the current fence to the bunny; read through
    /// GetFenceToBunnyDistance.
    /// </summary>
    public float bunnyToFenceDistance = 0;

    GameObject questionAnchor;
    List<GameObject> questionLabels = new List<GameObject>();
    public bool isQuestionActive = false;
    /// <summary>
    /// Distance the bunny must cover past the start, or past the last fence with a recorded answer,
    /// before the next question appears.
    /// </summary>
    public float questionShowAfterDistance = 1.0f;

	/// <summary>
	/// Set when a question slides in and cleared only by a right answer, so each fence's question
	/// is shown once until it is answered correctly.
	/// </summary>
	private bool isQuestionShowing = false;

	public GameObject bunny = null;
	
    Vector3 bunnyStartPosition = new Vector3();
	public int carrotsCollected = 0;

	public List<GameObject> finishOrder = new List<GameObject>();

	public int starRating = 0;
	public float rightPercentage = 0;

	public GameObject rightAnswerObject = null;
	public GameObject rightAnswerObjectInstance = null;
	/// <summary>
	/// Whether the current fence's particles have been started; reset when the player moves on to
	/// the next fence.
	/// </summary>
	private bool areParticlesActive = false;

	/// <summary>
	/// Index of the fence awaiting a right answer; it also equals answers.Count whenever no answer
	/// has yet been recorded for that fence.
	/// </summary>
	private int currentFence = 0;

	List<OperationType> levelOperationTypes = new List<OperationType>();
	/// <summary>
	/// One entry per fence, holding the operation type and whether the first answer to it was
	/// right.
	/// </summary>
	List<KeyValuePair<OperationType, bool>> answers = new List<KeyValuePair<OperationType, bool>>();

	private bool m_VehicleUnlockAttempted = false;

	/// <summary>
	/// Candidates for the post-race reward, checked in this order; the vehicle at index i needs at
	/// least 1 + 2i levels played.
	/// </summary>
	CharacterModels[] vehiclesToUnlockAsReward = { CharacterModels.ATV, CharacterModels.JetPack, CharacterModels.TimeMachine };

	public static LevelStatus Instance 
	{
		get 
		{
			// Creates a fresh object carrying the component when no instance is stored.
			if (instance == null)
			{
				instance = new GameObject("LevelStatus").AddComponent<LevelStatus>();
			}
			
			return instance;
		}
	}

	public bool IsQuestionShowing
	{
		get { return isQuestionShowing; }
	}

	public bool VehicleUnlockAttempted
	{
		get { return m_VehicleUnlockAttempted; }
	}

	/// <summary>
	/// Builds the question panel under InGameMenu: label 0 holds plain text questions and label 1
	/// holds fraction layouts, with only one active at a time.
	/// </summary>
	void GetNGUIComponents() 
	{
		// The map number is cast directly to an operator type, which later decides whether
		// questions use the fraction layout.
		operatorType = (OperatorType)BMR2_GameManager.Instance.CurrentMapNumber;

		// get question background
		GameObject interactiveGO = GameObject.Find("Interactive");		
        GameObject inGameMenu = interactiveGO.FindChildRecursive("InGameMenu");
		questionAnchor = NGUITools.AddChild(inGameMenu, new GameObject("Question Anchor"));

		questionLabels.Add(NGUITools.AddChild(questionAnchor, Resources.Load("EndScreen/QuestionElement") as GameObject));
		questionLabels.Add(NGUITools.AddChild(questionAnchor, Resources.Load("EndScreen/QuestionElementFraction") as GameObject));
		questionLabels[1].SetActive(false);

		// The panel starts 1200 units down; CheckFenceDistance slides it up and a right answer
		// slides it back.
		questionAnchor.transform.position = Vector3.down * 1200;
	}

	void Start()
	{
		GetNGUIComponents();
		rightAnswerObject = (GameObject)Resources.Load("answerParticleEffect");

		bunny = GameObject.FindWithTag("Player");
		bunnyStartPosition = bunny.transform.position;
		// Polls every 0.2 seconds from the first frame onward; the panel and the bunny start
		// position set above must exist before the first call.
		InvokeRepeating("CheckFenceDistance", 0.0f, 0.2f);
	}

	public float GetFenceToBunnyDistance()
	{
		return bunnyToFenceDistance;
	}

    void CheckFenceDistance()
    {
        // Stops working once every fence has an answer recorded, which keeps the fence indexes
        // below inside the list.
        if (answers.Count < fences.Count)
        {
            bunnyToFenceDistance = Vector3.Distance(fences[currentFence].transform.position, bunny.transform.position);

            // Before the first answer this is the straight-line distance from the start.
            // Afterwards it is the z of the last fence with a recorded answer minus the bunny's z.
            // With questionShowAfterDistance 1.0, a fence at z 10 and the bunny at z 8.5 give 1.5,
            // so the question is shown.
            float startDistance = answers.Count == 0 ?
                Vector3.Distance(bunnyStartPosition, bunny.transform.position) :
                fences[answers.Count - 1].transform.position.z - bunny.transform.position.z;
            
            if (!areParticlesActive)
            {
                TurnOnFenceParticles();
            }

            if (startDistance > questionShowAfterDistance && !isQuestionShowing)
            {   
                isQuestionShowing = true;
                // Slides the panel to y -914 (914 - 1828) over half a second.
                UITweener myTween = TweenPosition.Begin(questionAnchor, 0.5f, new Vector3(0, 914 - 1828, 0));
                myTween.method = UITweener.Method.EaseOut;
                myTween.delay = 0.0f;

                // The question shown is the one at the index of the first fence without a recorded
                // answer.
                if (answers.Count < levelQuestions.Count)
                {
					// The fraction layout is used on the fraction map or when the question itself
					// asks to be printed as a fraction.
					if(operatorType == OperatorType.Fraction || levelQuestions[answers.Count].PrintAsFraction)
						ChangeFractionQuestion(levelQuestions[answers.Count]);
					else
						ChangeQuestion(levelQuestions[answers.Count]);
                }
            }
        }
    }

	private void TurnOnFenceParticles()
	{
		foreach (ParticleSystem myParticles in fences[currentFence].GetComponentsInChildren<ParticleSystem>())
		{
			myParticles.Play();
		}
		areParticlesActive = true;
	}

	/// <summary>
	/// Particles are stopped here so that only the current fence lights up once CheckFenceDistance
	/// reaches it.
	/// </summary>
	public void AddQuestionAndFence(MultipleChoiceQuestion p_Question, GameObject p_fence)
    {
        levelQuestions.Add(p_Question);
        fences.Add(p_fence);

		foreach (ParticleSystem myParticles in p_fence.GetComponentsInChildren<ParticleSystem>())
		{
			myParticles.Stop();
		}
    }

	/// <summary>
	/// Hides the panel and advances to the next fence, but counts the answer only if none was
	/// recorded for this fence yet. A right pick after a wrong one on the same fence therefore
	/// moves on without adding a second entry.
	/// </summary>
	public void PlayerAnsweredRight(OperationType p_OperationType)
	{
		if (!levelOperationTypes.Contains(p_OperationType))
		{
			levelOperationTypes.Add(p_OperationType);
		}

		isQuestionShowing = false;
		UITweener myTween = TweenPosition.Begin(questionAnchor, 0.5f, new Vector3(0, -1200, 0));
		myTween.method = UITweener.Method.EaseOut;
		myTween.delay = 0.0f;

		if (answers.Count == currentFence)
		{
			rightAnswers++;
			answers.Add(new KeyValuePair<OperationType, bool>(p_OperationType, true));
		}

		currentFence++;
		areParticlesActive = false;
	}

    /// <summary>
    /// Records a wrong answer only as the first answer for the current fence; the panel stays where
    /// it is and currentFence is unchanged.
    /// </summary>
    public void PlayerAnsweredWrong(OperationType p_OperationType)
    {
		if (!levelOperationTypes.Contains(p_OperationType))
        {
            levelOperationTypes.Add(p_OperationType);
        }

        if (answers.Count == currentFence)
        {
            wrongAnswers++;
			answers.Add(new KeyValuePair<OperationType, bool>(p_OperationType, false));
        }
    }

    public int CalculateAnswerPercentage()
    {
        // Rounds up: 7 right and 2 wrong gives 77.8, reported as 78. With no answers at all, the
        // result is 100.
        return (rightAnswers + wrongAnswers) == 0 ? 100 : Mathf.CeilToInt((((float)rightAnswers / (rightAnswers + wrongAnswers)) * 100));
    }
    
    public void CarrotCollected()
    {
        carrotsCollected++;
    }

	private void ChangeFractionQuestion(MultipleChoiceQuestion p_Question)
    {
		string question = p_Question.GetQuestion();
		// Splitting on the operators, slashes and spaces keeps "=" and words as tokens. For
		// example, "1/2 + 3/4" gives four parts, "Simplify 6/8" gives three, and "3/4 a = x b"
		// gives six.
		string[] questionParts = question.Split(new[] { '/', '*', ' ', '+', '-'}, System.StringSplitOptions.RemoveEmptyEntries);
       
		if ( !questionLabels[1].activeSelf ) // use fraction question mesh
		{
			questionLabels[0].SetActive(false);
			questionLabels[1].SetActive(true);
		}

		// Unit conversions show the fraction and its unit on the left and join the three tokens
		// after them into one right-side label; seven parts means a whole number comes first.
		if (question.Contains("=")) // unit conversion
		{
			if(questionParts.Length == 6) // simple
			{
				GameObject fractionQuestion = questionLabels[1].FindChildRecursive("FractionUnitConversion");

				NGUITools.SetActive(questionLabels[1].FindChildRecursive("FractionUnitConversion"), true);
				NGUITools.SetActive(questionLabels[1].FindChildRecursive("TwoFraction"), false);
				NGUITools.SetActive(questionLabels[1].FindChildRecursive("SimplifyOneFraction"), false);
				NGUITools.SetActive(questionLabels[1].FindChildRecursive("OneFraction"), false);


				fractionQuestion.FindChildRecursive("WholePart").SetActive(false);

				fractionQuestion.FindChildRecursive("Numerator1").GetComponent<UILabel>().text = questionParts[0];
				fractionQuestion.FindChildRecursive("Denumerator1").GetComponent<UILabel>().text = questionParts[1];
				fractionQuestion.FindChildRecursive("LeftUnit").GetComponent<UILabel>().text = questionParts[2];

				fractionQuestion.FindChildRecursive("RightSide").GetComponent<UILabel>().text = string.Join(" ", questionParts, 3, 3);
			}
			else if(questionParts.Length == 7) // contains whole part
			{
				GameObject fractionQuestion = questionLabels[1].FindChildRecursive("FractionUnitConversion");

				NGUITools.SetActive(questionLabels[1].FindChildRecursive("FractionUnitConversion"), true);
				NGUITools.SetActive(questionLabels[1].FindChildRecursive("TwoFraction"), false);
				NGUITools.SetActive(questionLabels[1].FindChildRecursive("SimplifyOneFraction"), false);
				NGUITools.SetActive(questionLabels[1].FindChildRecursive("OneFraction"), false);


				fractionQuestion.FindChildRecursive("WholePart").SetActive(true);
				fractionQuestion.FindChildRecursive("WholePart").GetComponent<UILabel>().text = questionParts[0];
				fractionQuestion.FindChildRecursive("Numerator1").GetComponent<UILabel>().text = questionParts[1];
				fractionQuestion.FindChildRecursive("Denumerator1").GetComponent<UILabel>().text = questionParts[2];
				fractionQuestion.FindChildRecursive("LeftUnit").GetComponent<UILabel>().text = questionParts[3];

				fractionQuestion.FindChildRecursive("RightSide").GetComponent<UILabel>().text = string.Join(" ", questionParts, 4, 3);
			}
			else
			{
				Debug.LogError("LevelStatus: unknown number of elements in question: " + question);
			}
		}
		else if (questionParts.Length == 4) // common case, 2 fractions
		{
			// Checks "-" first, then "+", then "*"; a question with none of them shows "?".
			string operatorSymbol = question.Contains("-") ? "-" : question.Contains("+") ? "+" : question.Contains("*") ? "*" : "?";
			
			//setting
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("FractionUnitConversion"), false);
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("TwoFraction"), true);
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("SimplifyOneFraction"), false);
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("OneFraction"), false);

			GameObject fractionQuestion = questionLabels[1].FindChildRecursive("TwoFraction");
			fractionQuestion.FindChildRecursive("Numerator1").GetComponent<UILabel>().text = questionParts[0];
            fractionQuestion.FindChildRecursive("Denumerator1").GetComponent<UILabel>().text = questionParts[1];
			fractionQuestion.FindChildRecursive("Numerator2").GetComponent<UILabel>().text = questionParts[2];
            fractionQuestion.FindChildRecursive("Denumerator2").GetComponent<UILabel>().text = questionParts[3];

			fractionQuestion.FindChildRecursive("Operator").GetComponent<UILabel>().text = operatorSymbol
                .Replace("*", "[*]").Replace("/", "[/]").Replace("X", "[X]");

		}
		else if(questionParts.Length == 3 && questionParts[0].Contains("Simplify")) // question to simplify a fraction
		{
			GameObject fractionQuestion = questionLabels[1].FindChildRecursive("SimplifyOneFraction");

			NGUITools.SetActive(questionLabels[1].FindChildRecursive("FractionUnitConversion"), false);
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("TwoFraction"), false);
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("SimplifyOneFraction"), true);
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("OneFraction"), false);

			fractionQuestion.FindChildRecursive("SimplifyLabel").GetComponent<UILabel>().text = Framework.Localizer.Localize("LABEL_SIMPLIFY_VALUE");
            
			fractionQuestion.FindChildRecursive("Numerator1").GetComponent<UILabel>().text = questionParts[1];
            fractionQuestion.FindChildRecursive("Denumerator1").GetComponent<UILabel>().text = questionParts[2];
		}
		else if(questionParts.Length == 2) // question with one fraction (* frac)
		{
            GameObject fractionQuestion = questionLabels[1].FindChildRecursive("OneFraction");

			//setting
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("FractionUnitConversion"), false);
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("TwoFraction"), false);
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("SimplifyOneFraction"), false);
			NGUITools.SetActive(questionLabels[1].FindChildRecursive("OneFraction"), true);

			//set fractions
            fractionQuestion.FindChildRecursive("Numerator1").GetComponent<UILabel>().text = questionParts[0];
            fractionQuestion.FindChildRecursive("Denumerator1").GetComponent<UILabel>().text = questionParts[1];
		}
		else
		{
			// Any other shape falls back to the plain text label with the whole question.
			Debug.LogError("LevelStatus: unknown number of elements in fraction question: " + question + ", attempting to use as normal question");
			ChangeQuestion(p_Question);
		}
    }

	/// <summary>
	/// Switches to the plain label and shows the question with each "*", "/" and "X" wrapped in
	/// square brackets.
	/// </summary>
	private void ChangeQuestion(MultipleChoiceQuestion p_Question)
	{
		if ( !questionLabels[0].activeSelf ) 
		{
			questionLabels[0].SetActive(true);
			questionLabels[1].SetActive(false);			
		}

		UILabel singleQuestionMesh = questionLabels[0].GetComponentInChildren<UILabel>();
		
		if (singleQuestionMesh != null)
		{
			singleQuestionMesh.text = p_Question.GetQuestion().Replace("*", "[*]").Replace("/", "[/]").Replace("X", "[X]");
		}
		
	}

	/// <summary>
	/// Race is finished
	/// </summary>
    public void RaceFinished(GameObject p_Caller)
    {
		// Each bunny is handled once; the first to finish plays the win animation and every later
		// one plays the lose animation.
		if (finishOrder.Contains(p_Caller))
		{
			Debug.LogWarning("RaceFinished calling again!", p_Caller);
			return;
		}
		
		if (finishOrder.Count == 0)
		{
			p_Caller.GetComponent<BunnyAnimation>().PlayAnimation(BunnyAnimations.Win00, 0.2f);
		}
		else
		{
			p_Caller.GetComponent<BunnyAnimation>().PlayAnimation(BunnyAnimations.Lose00, 0.2f);
		}

		// go for main player only
		if (!p_Caller.GetComponent<BunnyRun>().IsAIBunny())
		{ 
			int percentage = CalculateAnswerPercentage();
			rightPercentage = percentage;

			starRating = 0;
			// Stars: 85 and up gives 3, 40 to 84 gives 2, and 0 to 39 gives 1, so the 78 from the
			// example above earns 2 stars.
			if (percentage >= 85)
            {
                starRating = 3;
            }
            else if (percentage < 85 && percentage >= 40)
            {
                starRating = 2;
            }
            else if (percentage < 40 && percentage >= 0)
            {
                starRating = 1;
            }
            
            Framework.SoundManager.Play("RaceFinish");

			// Must come before UpdateProfileData, which splits the time stopped here.
			StopTrackingPlayTime();

            string skillPercentageString = percentage.ToString() + "%";
			// Captured before the carrots are added, so the end screen can count up from the old
			// total.
			int coinsCountBeforeThisRace = Framework.SaveDataManager.GlobalData.CoinsCount;

			Framework.SaveDataManager.GlobalData.CoinsCount += carrotsCollected;
			// Incremented before the reward coroutine runs TryToUnlockVehicle, so this race
			// already counts toward the unlock threshold.
			Framework.SaveDataManager.CurrentProfile.TotalLevelsPlayed++;

			// finishOrder is still empty here only if the player is the first bunny home, since
			// the caller is added at the end of this method.
			if (finishOrder.Count == 0)
			{
                // The flag is true only for the very first level won, because it is checked before
                // LevelsWon is increased; the second report's flag is true on the third
                // consecutive win.
                GameManager.TriggerFPReport("BMR2_002", BMR2_SaveDataManager.BMR2_ProfileData.LevelsWon == 0);

                BMR2_SaveDataManager.BMR2_ProfileData.LevelsWon++;
                BMR2_GameManager.Instance.LevelsWonInRow++;

                Debug.Log("LevelStatus: levels won in row: " + BMR2_GameManager.Instance.LevelsWonInRow);
                GameManager.TriggerFPReport("BMR2_008", BMR2_GameManager.Instance.LevelsWonInRow == 3);
			}
			else
			{
				BMR2_GameManager.Instance.LevelsWonInRow = 0;
			}

            // update profile data
			if (answers.Count == (rightAnswers + wrongAnswers))
			{
				UpdateProfileData();
            }
            else
            {
                Debug.LogError("LevelStatus.RaceFinished: Total number of answers (" + answers.Count + ") is different from the sum of right and wrong answers ("
                           + rightAnswers + "+" + wrongAnswers + "=" + (rightAnswers + wrongAnswers) +")!");
            }

            Framework.MenuManager.ActivateMenu("EndScreenMenu");
			Framework.MenuManager.FindMenuGameObject("EndScreenMenu").GetComponent<BMR2_EndScreenMenu>().SetSkillPercentageLabelString(skillPercentageString);

			StartCoroutine(AnimateCarrotsToSackShowItemUnlocked(coinsCountBeforeThisRace, carrotsCollected));

			GameObject.Find("EndScreenMenu").GetComponent<EndScreenMenu>().AnimateStars(starRating);

			BMR2_GameManager.Instance.LastRaceSkillPercentage = percentage;
			BMR2_GameManager.Instance.LastRaceStarsAchieved = starRating;
			BMR2_GameManager.Instance.LastRaceCarrotsCollected = carrotsCollected;

			GA.API.Design.NewEvent("CompletedLevel:Map" + BMR2_GameManager.Instance.CurrentMapNumber + ":Level" + BMR2_GameManager.Instance.CurrentLevelNumber.AddLeadingZero());
            // The position is one more than the number of bunnies already finished, because this
            // caller is not yet in finishOrder.
            GA.API.Design.NewEvent("LevelStats:Map" + BMR2_GameManager.Instance.CurrentMapNumber + ":Level" + BMR2_GameManager.Instance.CurrentLevelNumber.AddLeadingZero()
				+ ":Position" + (finishOrder.Count + 1).AddLeadingZero() + ":" + starRating + "-stars");
            
		} // end of main player racing finished

		finishOrder.Add(p_Caller);
    }
     
    void UpdateProfileData()
    {
        foreach (OperationType operationType in levelOperationTypes)
        {
			// Placing first counts as completing the level for each operation type used.
			BMR2_SaveDataManager.BMR2_ProfileData.SavePlayedLevel(operationType, finishOrder.Count == 0); // completed  = placed first
			// Play time is split evenly with integer division: 100 tracked units over 3 operation
			// types saves 33 for each.
			BMR2_SaveDataManager.BMR2_ProfileData.SavePlayedTime(operationType, trackedTime / levelOperationTypes.Count);
        }

		foreach (KeyValuePair<OperationType, bool> answerAndResult in answers)
		{
			BMR2_SaveDataManager.BMR2_ProfileData.SaveAnsweredQuestion(answerAndResult.Key, answerAndResult.Value);
		}

		BMR2_SaveDataManager.BMR2_ProfileData.TotalCorrectAnswers += rightAnswers;
		BMR2_SaveDataManager.BMR2_ProfileData.TotalWrongAnswers += wrongAnswers;
		BMR2_SaveDataManager.BMR2_ProfileData.TotalAnswers += rightAnswers;
		BMR2_SaveDataManager.BMR2_ProfileData.TotalAnswers += wrongAnswers;
		// The level number is passed as one less than CurrentLevelNumber.
		BMR2_SaveDataManager.BMR2_ProfileData.UpdateLevelData(BMR2_GameManager.Instance.CurrentMapNumber, BMR2_GameManager.Instance.CurrentLevelNumber - 1, 
		                                                      starRating, rightAnswers, wrongAnswers);
    }

	/// <summary>
	/// Shows the old sack total and the carrots collected, waits 2.5 seconds, moves carrots into
	/// the sack one by one, then tries the vehicle unlock once.
	/// </summary>
	public IEnumerator AnimateCarrotsToSackShowItemUnlocked(int p_CarrotsCount, int p_CarrotsCollected)
	{
		UILabel collectedCarrotsLabel = GameObject.FindWithTag("EndScreenCollectedCarrotsLabel").GetComponent<UILabel>();
		UILabel carrotSackLabel = GameObject.FindWithTag("EndScreenCarrotSackLabel").GetComponent<UILabel>();
		
        carrotSackLabel.text = p_CarrotsCount.ToString();
		collectedCarrotsLabel.text = p_CarrotsCollected.ToString();

        yield return new WaitForSeconds(2.5f);

		// Stops if the end screen label is gone after the wait.
		if (GameObject.FindWithTag("EndScreenCollectedCarrotsLabel") == null)
		{
			yield break;
		}

		BMR2_EndScreenMenu endScreenMenu = GameObject.Find("EndScreenMenu").GetComponent<BMR2_EndScreenMenu>();

		GameObject carrotToSackPrefab = endScreenMenu.CarrotToSackPrefab;
		GameObject parent = GameObject.FindWithTag("EndScreenMiddleBox");
		float soundInterval = 0.5f;

		int addedCarrots = 0;


		while (addedCarrots < p_CarrotsCollected)
		{
			addedCarrots++;

			Framework.SoundManager.Play("CarrotToSack");
			carrotSackLabel.text = (p_CarrotsCount + addedCarrots).ToString();
			collectedCarrotsLabel.text = (p_CarrotsCollected - addedCarrots).ToString();

			GameObject _carrot = NGUITools.AddChild(parent, carrotToSackPrefab);
			// Animation speed grows as the interval shrinks: 2.0 at 0.5 s and 2.5 at 0.4 s.
			_carrot.animation[_carrot.animation.clip.name].speed = 2.0f * (0.5f / soundInterval);

			yield return new WaitForSeconds(soundInterval);

			Destroy(_carrot);

			// Each step is 80% of the last, with a floor of 0.05 s: 0.5, 0.4, 0.32, 0.256 and so
			// on.
			soundInterval = Mathf.Max(0.05f, soundInterval * 0.8f);
		}

		GameObject carrotIconReward = GameObject.Find("CarrotRewardIcon");
		NGUITools.SetActive(carrotIconReward, false);
		
		GameObject rewardLabel = GameObject.Find("CollectedCarrotsLabel");
		NGUITools.SetActive(rewardLabel, false);

		if (!m_VehicleUnlockAttempted)
		{
			TryToUnlockVehicle();
		}
	}

	/// <summary>
	/// Gets vehicles to unlock from a range above
	/// </summary>

	public bool TryToUnlockVehicle()
	{
		// Picks the first vehicle in list order that can still be bought, then unlocks it only if
		// enough levels were played: the second vehicle needs 3, the third needs 5. Whatever the
		// outcome, the attempt is marked so the coroutine does not try again.
		bool vehicleCurrencyItemPurchased = false;

		int vehicleIndex = -1;

		for (int i = 0; i < vehiclesToUnlockAsReward.Length; i++)
		{
			SoftCurrencyItem vehicleCurrencyItem = SoftCurrencyMapping.GetVehicleCurrencyItem(vehiclesToUnlockAsReward[i]);
			bool vehicleCurrencyItemAvailable = BMR2_GameManager.Instance.IsSoftCurrencyItemPurchasable(vehicleCurrencyItem, IAPItem.IAP_NO_ITEM);
			
			if (vehicleCurrencyItemAvailable)
			{
				vehicleIndex = i;
				break;
			}
		}

		if (vehicleIndex != -1 && Framework.SaveDataManager.CurrentProfile.TotalLevelsPlayed >= 1 + vehicleIndex * 2)
		{
			SoftCurrencyItem vehicleItem = SoftCurrencyMapping.GetVehicleCurrencyItem(vehiclesToUnlockAsReward[vehicleIndex]);
			BMR2_GameManager.Instance.UnlockSoftCurrencyItem(vehicleItem);

			// Any open dialog is closed before the unlock dialog is created and shown.
			Framework.MenuManager.CloseDialog();

			ItemUnlockedDialog itemUnlockedDialog = Framework.MenuManager.CreateDialog(DialogType.ItemUnlockedMenuDialog, "BMR2_") as ItemUnlockedDialog;
			itemUnlockedDialog.unlockedVehicle = vehiclesToUnlockAsReward[vehicleIndex];

			Framework.SoundManager.Play("Badge");
			Framework.MenuManager.ShowDialog(itemUnlockedDialog);

			vehicleCurrencyItemPurchased = true;
		}

		m_VehicleUnlockAttempted = true;

		return vehicleCurrencyItemPurchased;
	}

	/// <summary>
	/// Restarts the "PlayTime" timer, stopping an existing one first.
	/// </summary>
	public void StartTrackingPlayTime()
	{
		trackedTime = 0;

		if (StopWatchSingleton.Instance.DoesTimerExist("PlayTime"))
		{
			StopWatchSingleton.Instance.StopTimer("PlayTime");
		}

		StopWatchSingleton.Instance.StartTimer("PlayTime");
	}

	private int trackedTime;

	public void StopTrackingPlayTime()
	{
		// The stopped value is kept for UpdateProfileData and added to the profile's total play
		// time.
		trackedTime = StopWatchSingleton.Instance.StopTimer("PlayTime"); 
		Framework.SaveDataManager.CurrentProfile.TotalPlayTime += trackedTime;
	}

	OperatorType operatorType;
}
