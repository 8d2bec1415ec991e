/*
 * Runs a money arithmetic quiz for a set number of rounds, each built from random item prices and,
 * for some question types, a pile of banknotes and coins that adds up to a random total. StartGame
 * checks the inspector settings, builds value-sorted copies of the coin and banknote arrays, and
 * then calls SetupRound. SetupRound picks the question type, has one of the five Setup methods
 * fill the correct answer fields, and pushes prices, sprites and answer choices to the menu
 * script. The menu calls the matching Check method, which scores the answer and starts either the
 * next round or the end screen after DelayBetweenRounds seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoneyGame : MonoBehaviour {
	
	const int MaxTotalMoney = 26;
	/// <summary>
	/// Cap on price times item count in the how-many-items rounds; 750 - 40 gives 710.
	/// </summary>
	const int MaxTotalMoney3rdGrade = 750 - 40;
	
	/// <summary>
	/// Set by the first MoneyGame to wake; later copies destroy their own GameObject in Awake.
	/// </summary>
	static MoneyGame m_Instance;
	public static MoneyGame Instance { get { return m_Instance; } }
	
	[SerializeField]
	MoneyGameQuestionType m_QuestionType;
	
	[SerializeField]
	bool m_RandomizeQuestionType;
	
	[Header("Common question params")]
	
	[SerializeField]
	int m_RoundsToPlay;
	
	[SerializeField]
	int m_DelayBetweenRounds;
	
	[SerializeField]
	int m_MinItemPrice;
	
	[SerializeField]
	int m_MaxItemPrice;
	
	[SerializeField]
	int m_MinItemPrice3rdGrade;
	
	[SerializeField]
	int m_MaxItemPrice3rdGrade;
	
	[SerializeField]
	int m_MaxItems;

	[SerializeField]
	int m_MaxItems3rdGrade;

	[SerializeField]
	string[] m_ItemSpriteNames;
	
	[SerializeField]
	Coin[] m_Coins;
	
	[SerializeField]
	BankNote[] m_BankNotes;
	
	[SerializeField]
	MoneyGameMenu m_MoneyGameMenuScript;
	
	public int DelayBetweenRounds { get { return m_DelayBetweenRounds; } }
	
	// internal fields
	int m_RoundsPlayed = 0;
	int m_TotalAnswers = 0;
	int m_CorrectAnswers = 0;
	
	// current question fields
	int m_Item1Price = 0;
	int m_Item2Price = 0;
	int m_Item3Price = 0;
	int m_CorrectAnswerValue = 0;
	int m_CorrectAnswerValue2 = 0;
	
	int m_TotalMoney = 0;
		
	void Awake() {
		if (m_Instance != null && m_Instance != this) {
			Destroy(gameObject);
			return;
		}
				
		m_Instance = this;
		
		FrameworkSelector.InitFramework(FrameworkType.FrameworkBMR2, true);
	}
	
	void Start() {

		// The profile flag decides whether the tutorial screen or the game menu opens first.
		if (!BMR2_SaveDataManager.BMR2_ProfileData.HasSeenMoneyGameTutorial) {
			Framework.MenuManager.ActivateMenu("MoneyGameTutorialScreen", false);
		} else {
			Framework.MenuManager.ActivateMenu("MoneyGameMenu", false);
		}
	}
	
	#region SORTED LISTS OF COINS & BANKNOTES
	
	/// <summary>
	/// Both lists hold their values from highest to lowest once InitializeLookupTables has run, so
	/// SetMoneySprites can take the largest piece that fits by scanning from the front.
	/// </summary>
	List<BankNote> m_SortedBankNotes = new List<BankNote>();
	List<Coin> m_SortedCoins = new List<Coin>();
	
	#endregion
	
	#region PUBLIC METHODS
	
	/// <summary>
	/// If any inspector setting fails the check, nothing is reset and no round is set up.
	/// </summary>
	public void StartGame() {
		
		if (!VerifyGameplayParameters()) {
			return;
		}
		
		// start off by initializing helper structures & setting up logics
		m_RoundsPlayed = 0;
		// The check methods count answers, not rounds: a game started again in the same scene
		// (back from the end screen) starts from none.
		m_TotalAnswers = 0;
		m_CorrectAnswers = 0;
		InitializeLookupTables();
		SetupRound();
	}
	
	#endregion
	
	#region PRIVATE METHODS
	
	#region INITIALISATION
	
	/// <summary>
	/// Each failing check logs its own error and stops at once, so only the first problem found is
	/// reported.
	/// </summary>
	bool VerifyGameplayParameters() {

		if (m_MinItemPrice == 0 || m_MaxItemPrice == 0 || m_MinItemPrice >= m_MaxItemPrice) {
			Debug.LogError("Error: Invalid values for min/max item price");
			return false;
		}

		if (m_MinItemPrice3rdGrade == 0 || m_MaxItemPrice3rdGrade == 0) {
			Debug.LogError("Error: Invalid values for 3rd grade min/max item price");
			return false;
		}

		if (m_Coins.Length == 0) {
			Debug.LogError("Error: No data in coins array");
			return false;
		}

		if (m_BankNotes.Length == 0) {
			Debug.LogError("Error: No data in banknotes array");
			return false;
		}

		if (m_MaxItems == 0 || m_MaxItems3rdGrade == 0) {
			Debug.LogError("Error: Invalid value for max items");
			return false;
		}

		return true;
	}
	
	void InitializeLookupTables() {
		
		for (int i = 0; i < m_BankNotes.Length; i++) {
			m_SortedBankNotes.Add(m_BankNotes[i]);
		}
		// The comparer returns 1 when a is not greater than b, which moves larger values to the
		// front.
		m_SortedBankNotes.Sort((a, b) => { return a.Value <= b.Value ? 1 : -1; });
		
		for (int i = 0; i < m_Coins.Length; i++) {
			m_SortedCoins.Add(m_Coins[i]);
		}
		m_SortedCoins.Sort((a, b) => { return a.Value <= b.Value ? 1 : -1; });
	}
	
	#endregion
	
	#region QUESTION SETUP
	
	void SetupRound() {
		
		// set question type
		if (m_RandomizeQuestionType) {
			// The random index is cast straight to the enum, so it only lands on real members
			// while they are numbered from 0 with no gaps.
			m_QuestionType = (MoneyGameQuestionType)Random.Range(0, System.Enum.GetValues(typeof(MoneyGameQuestionType)).Length);
		}
		
		// activate GUI for the selected question type
		m_MoneyGameMenuScript.ActivateQuestionTypeGUI(m_QuestionType);
		
		// setup the selected question type
		switch (m_QuestionType) {
		case MoneyGameQuestionType.CalculateTotal:
			SetupCalculateTotalRound();
			break;
		case MoneyGameQuestionType.CalculateTotalSimilarItems:
			SetupCalculateTotalSimilarItemsRound();
			break;
		case MoneyGameQuestionType.HowManyItems:
			SetupHowManyItemsRound();
			break;
		case MoneyGameQuestionType.HowManyItemsHowMuchMoneyLeft:
			SetupHowManyItemsHowMuchLeftRound();
			break;
		case MoneyGameQuestionType.HowMuchMoneyLeft:
			SetupHowMuchLeftRound();
			break;
		}
		
		// Sprites are picked after the prices, so every question type gets three new pictures each
		// round.
		RandomizeItemSprites();
		
		m_MoneyGameMenuScript.SetCheckButtonEnabledState(false);
	}
	
	#endregion
	
	/// <summary>
	/// Counts rounds rather than answers and locks the draggable fields before the end screen
	/// coroutine starts.
	/// </summary>
	void RestartOrEndGame() {
		
		m_RoundsPlayed++;
		
		if (m_RoundsPlayed >= m_RoundsToPlay) {
			LockAllElements();
			StartCoroutine(DelayedShowEndScreen());
		} else {
			StartCoroutine(DelayedRestart());			
		}
	}
	
	IEnumerator DelayedRestart() {
		
		// The check button and draggable fields stay locked during the wait, so the old question
		// can't be answered again before SetupRound replaces it.
		m_MoneyGameMenuScript.SetCheckButtonEnabledState(false);
		m_MoneyGameMenuScript.SetDraggableFieldsLockState(true);
		
		yield return new WaitForSeconds(m_DelayBetweenRounds);
		
		SetupRound();
	}
	
	IEnumerator DelayedShowEndScreen() {
		
		// The totals are saved before the wait, so they are stored even if the scene changes
		// during the delay.
		BMR2_SaveDataManager.BMR2_ProfileData.SaveAnsweredMoneyGameQuestions(m_TotalAnswers, m_CorrectAnswers);
		
		m_MoneyGameMenuScript.SetCheckButtonEnabledState(false);
		m_MoneyGameMenuScript.SetDraggableFieldsLockState(true);
		
		yield return new WaitForSeconds(m_DelayBetweenRounds);
		
		Framework.MenuManager.ActivateMenu("MoneyGameEndScreenMenu", false);
	}
	
	void LockAllElements() {
		m_MoneyGameMenuScript.SetDraggableFieldsLockState(true);
	}
	
	#region CHECK BUTTON METHODS
	
	public void NumberFieldDropAreaContentChanged() {
		m_MoneyGameMenuScript.NumberFieldDropAreaContentChanged();
	}
	
	void CorrectAnswerFeedback() {
		Framework.SoundManager.Play("CorrectAnswer");
		
		m_MoneyGameMenuScript.ShowCorrectFeedback();
	}
	
	void WrongAnswerFeedback() {
		Framework.SoundManager.Play("WrongAnswer");
		
		m_MoneyGameMenuScript.ShowWrongFeedback();
	}
	
	#endregion
	
	// <total - (banknotes*, coins*, *max 2 banknotes, max 5 coins)>
	bool SetMoneySprites(int p_TotalValue) {
		
		// A total below 6 returns false with nothing shown, and the calling setup loop then draws
		// a new question.
		if (p_TotalValue < 6) {
			return false;
		}
		
		List<BankNote> bankNotes = new List<BankNote>();
		int moneyLeft = p_TotalValue;
		string bankNotesText = string.Empty;
		// Adds at most two banknotes, each time the largest one strictly smaller than the money
		// left. With notes of 5, 10 and 20, a total of 27 takes 20 (7 left) and then 5 (2 left); a
		// total of exactly 20 takes 10 and then 5, because a note equal to the amount is never
		// used.
		while (moneyLeft > 0
			&& moneyLeft > m_SortedBankNotes[m_SortedBankNotes.Count - 1].Value
			&& bankNotes.Count < 2) {
			
			Debug.Log("Herp");
			foreach (BankNote bankNote in m_SortedBankNotes) {
				if (bankNote.Value < moneyLeft) {
					moneyLeft -= bankNote.Value;
					bankNotes.Add(bankNote);
					break;
				}
			}
		}
		if (bankNotes.Count == 1) {
			m_MoneyGameMenuScript.SetBankNotes(bankNotes[0], null);
			bankNotesText = string.Format("({0})", bankNotes[0].Value); 
			
		} else if (bankNotes.Count == 2) {
			m_MoneyGameMenuScript.SetBankNotes(bankNotes[0], bankNotes[1]);
			bankNotesText = string.Format("({0} {1})", bankNotes[0].Value, bankNotes[1].Value); 
		}
		
		List<Coin> coins = new List<Coin>();
		
		// Adds up to five coins, each the largest one not above the money left, so with coins of 1
		// and 2 a remainder of 2 becomes a single 2 coin.
		while (moneyLeft > 0 && coins.Count < 5) {
			
			Debug.Log("Derp");
			foreach (Coin coin in m_SortedCoins) {
				if (coin.Value <= moneyLeft) {
					moneyLeft -= coin.Value;
					coins.Add(coin);
					break;
				}
			}
		}
		
		string coinsText = string.Empty;
		
		if (coins.Count == 1) {
			m_MoneyGameMenuScript.SetCoins(coins[0], null, null, null, null);
			
			coinsText = string.Format("({0})", coins[0].Value);
			
		} else if (coins.Count == 2) {
			m_MoneyGameMenuScript.SetCoins(coins[0], coins[1], null, null, null);
			
			coinsText = string.Format("({0} {1})", coins[0].Value, coins[1].Value);
			
		} else if (coins.Count == 3) {
			m_MoneyGameMenuScript.SetCoins(coins[0], coins[1], coins[2], null, null);
			
			coinsText = string.Format("({0} {1} {2})", coins[0].Value, coins[1].Value, coins[2].Value);
			
		} else if (coins.Count == 4) {
			m_MoneyGameMenuScript.SetCoins(coins[0], coins[1], coins[2], coins[3], null);
			
			coinsText = string.Format("({0} {1} {2} {3})", coins[0].Value, coins[1].Value, coins[2].Value, coins[3].Value);
			
		} else if (coins.Count == 5) {
			m_MoneyGameMenuScript.SetCoins(coins[0], coins[1], coins[2], coins[3], coins[4]);
			
			coinsText = string.Format("({0} {1} {2} {3} {4})", coins[0].Value, coins[1].Value, coins[2].Value, coins[3].Value, coins[4].Value);
		}
		
		Debug.Log("Monies: banknotes: " + bankNotes.Count + bankNotesText + " coins: " + coins.Count + coinsText);
		
		// False when the money could not be made up exactly within two banknotes and five coins,
		// which makes the caller retry with new numbers.
		return moneyLeft == 0 && coins.Count <= 5;
	}
	
	#region HowManyItems
	
	void SetupHowManyItemsRound() {
		
		bool done = false;

		int attempts = 0;
		
		while (!done) {

			attempts++;
			// After 10000 failed draws the method logs an error and returns, leaving whatever the
			// last attempt had already set.
			if (attempts == 10000) {
				Debug.LogError("Voeee vitalix");
				return;
			}
			
			int price = GetRandomItemPrice();
			SetItem1Price(price);
			
			// Unity's integer Random.Range leaves out its upper bound, so the + 1 lets nItems
			// reach m_MaxItems3rdGrade.
			int nItems = Random.Range(1,  m_MaxItems3rdGrade + 1);
			if (nItems * price > MaxTotalMoney3rdGrade) {
				continue;
			}
			// The total lies from nItems * price up to one less than (nItems + 1) * price, so
			// exactly nItems can be bought. With price 7 and nItems 4 it is 28 to 34, and every
			// such total gives the answer 4.
			m_TotalMoney = Random.Range(nItems * price, (nItems + 1) * price);
			
			if (!SetMoneySprites(m_TotalMoney)) {
				continue;
			}
			
			m_CorrectAnswerValue = nItems;
			int wrongAnswer1, wrongAnswer2;
			GenerateWrongAnswers(m_CorrectAnswerValue, out wrongAnswer1, out wrongAnswer2);
			
			m_MoneyGameMenuScript.SetTopDraggableFieldValues(m_CorrectAnswerValue,
				wrongAnswer1,
				wrongAnswer2,
				Framework.Localizer.Localize("LABEL_ABBREVIATION_NUMBER_OF_ITEMS"));
			
			Debug.Log("HowManyItems question: price " + price + " nItems " + nItems + " total money " + m_TotalMoney);
			
			done = true;
		}
	}
	
	public void CheckHowManyItemsAnswer() {
		
		// Only the top drop area is compared; the round counts as answered either way.
		if (m_MoneyGameMenuScript.GetTopRowDropAreaValue() == m_CorrectAnswerValue) {
			m_CorrectAnswers++;
			CorrectAnswerFeedback();
		}
		else {
			WrongAnswerFeedback();
		}
		
		m_TotalAnswers++;
		
		// Comparing answers with m_RoundsToPlay decides whether another round follows or the end
		// screen shows.
		if (m_TotalAnswers < m_RoundsToPlay) {
			StartCoroutine(DelayedRestart());
		} else {
			StartCoroutine(DelayedShowEndScreen());
		}
	}
	
	#endregion
	
	#region HowMuchMoneyLeft
	
	void SetupHowMuchLeftRound() {
		
		bool done = false;

		int attempts = 0;
		
		while (!done) {

			attempts++;
			if (attempts == 10000) {
				Debug.LogError("Voeee vitalix");
				return;
			}
			
			int item1Price = 0;
			int item2Price = 0;
			int item3Price = 0;
			
			// Loop until all three prices differ; with the zero initial values it always runs at
			// least once. It needs at least 3 distinct values in the 3rd grade range or it never exits.
			while (item1Price == item2Price || item2Price == item3Price || item3Price == item1Price) {
				item1Price = GetRandomItemPrice();
				item2Price = GetRandomItemPrice();
				item3Price = GetRandomItemPrice();
			}
			
			SetItem1Price(item1Price);
			SetItem2Price(item2Price);
			SetItem3Price(item3Price);
			
			int totalPrice = item1Price + item2Price + item3Price;
			// The money ranges from the exact total up to m_MaxItemPrice3rdGrade - 1 more, so the
			// change answer runs from 0 to m_MaxItemPrice3rdGrade - 1.
			int totalMoney = Random.Range(totalPrice, totalPrice + m_MaxItemPrice3rdGrade);
			
			m_CorrectAnswerValue = totalMoney - totalPrice;
			
			if (!SetMoneySprites(totalMoney)) {
				continue;
			}
			
			int wrongAnswer1, wrongAnswer2;
			GenerateWrongAnswers(m_CorrectAnswerValue, out wrongAnswer1, out wrongAnswer2);
			
			m_MoneyGameMenuScript.SetTopDraggableFieldValues(m_CorrectAnswerValue,
				wrongAnswer1,
				wrongAnswer2,
				"€");
			
			done = true;
		}
	}
	
	public void CheckHowMuchMoneyLeftAnswer() {
		
		if (m_MoneyGameMenuScript.GetTopRowDropAreaValue() == m_CorrectAnswerValue) {
			m_CorrectAnswers++;
			CorrectAnswerFeedback();
		}
		else {
			WrongAnswerFeedback();
		}
		
		m_TotalAnswers++;
		
		if (m_TotalAnswers < m_RoundsToPlay) {
			StartCoroutine(DelayedRestart());
		} else {
			StartCoroutine(DelayedShowEndScreen());
		}
	}
	
	#endregion
	
	#region CalculateTotal
	
	void SetupCalculateTotalRound() {
		
		int item1Price = 0;
		int item2Price = 0;
		int item3Price = 0;
		
		// The same distinct-price rule as the how-much-left round holds here; with no money
		// sprites to check, one pass of prices is always accepted.
		while (item1Price == item2Price
			|| item2Price == item3Price
			|| item3Price == item1Price)
		{
			item1Price = GetRandomItemPrice();
			item2Price = GetRandomItemPrice();
			item3Price = GetRandomItemPrice();
		}
		
		SetItem1Price(item1Price);
		SetItem2Price(item2Price);
		SetItem3Price(item3Price);
		
		int totalPrice = item1Price + item2Price + item3Price;
		m_CorrectAnswerValue = totalPrice;
		
		int wrongAnswer1, wrongAnswer2;
		GenerateWrongAnswers(m_CorrectAnswerValue, out wrongAnswer1, out wrongAnswer2);
		
		m_MoneyGameMenuScript.SetTopDraggableFieldValues(m_CorrectAnswerValue,
			wrongAnswer1,
			wrongAnswer2,
			string.Empty);
	}
	
	public void CheckCalculateTotalAnswer() {
		
		if (m_MoneyGameMenuScript.GetTopRowDropAreaValue() == m_CorrectAnswerValue) {
			m_CorrectAnswers++;
			CorrectAnswerFeedback();
		}
		else {
			WrongAnswerFeedback();
		}
		
		m_TotalAnswers++;
		
		if (m_TotalAnswers < m_RoundsToPlay) {
			StartCoroutine(DelayedRestart());
		} else {
			StartCoroutine(DelayedShowEndScreen());
		}
	}
	
	#endregion
	
	#region CalculateTotalSimilarItems
	
	void SetupCalculateTotalSimilarItemsRound() {
		
		int item1Price = GetRandomItemPrice();
		SetItem1Price(item1Price);
		
		// The upper bound is exclusive, so nItems runs from 3 to m_MaxItems3rdGrade - 1.
		int nItems = Random.Range(3, m_MaxItems3rdGrade);
		m_CorrectAnswerValue = item1Price * nItems;
		
		int wrongAnswer1, wrongAnswer2;
		// Wrong answers are drawn around the item count and then scaled, so they are multiples of
		// the price as well. With price 4 and 5 items the answer is 20, and choices of 4 and 6
		// items become 16 and 24.
		GenerateWrongAnswers(nItems, out wrongAnswer1, out wrongAnswer2);
		wrongAnswer1 *= item1Price;
		wrongAnswer2 *= item1Price;
		
		m_MoneyGameMenuScript.SetTopDraggableFieldValues(m_CorrectAnswerValue,
			wrongAnswer1,
			wrongAnswer2,
			string.Empty);

		// The item count is shown in the question text, since only one item price is displayed.
		m_MoneyGameMenuScript.SetQuestionDisplayText(string.Format(Framework.Localizer.Localize("MONEY_GAME_QUESTION_CALCULATETOTALSIMILARITEMS"), nItems));
	}
	
	public void CheckCalculateTotalSimilarAnswer() {
		
		if (m_MoneyGameMenuScript.GetTopRowDropAreaValue() == m_CorrectAnswerValue) {
			m_CorrectAnswers++;
			CorrectAnswerFeedback();
		}
		else {
			WrongAnswerFeedback();
		}
		
		m_TotalAnswers++;
		
		if (m_TotalAnswers < m_RoundsToPlay) {
			StartCoroutine(DelayedRestart());
		} else {
			StartCoroutine(DelayedShowEndScreen());
		}
	}
	
	#endregion
	
	#region HowManyItemsHowMuchLeft
	
	void SetupHowManyItemsHowMuchLeftRound() {
		
		bool done = false;

		int attempts = 0;
		
		while (!done) {

			attempts++;
			if (attempts == 10000) {
				Debug.LogError("Voeee vitalix");
				return;
			}
			
			int price = GetRandomItemPrice();
			SetItem1Price(price);
			
			int nItems = Random.Range(1, m_MaxItems3rdGrade + 1);
			if (nItems * price > MaxTotalMoney3rdGrade) {
				continue;
			}
			int itemsValue = nItems * price;
			// The change stays below one price, so both answers are unique: price 7, 4 items and
			// total 31 give 4 items and 3 left over.
			m_TotalMoney = Random.Range(itemsValue, itemsValue + price);
			
			if (!SetMoneySprites(m_TotalMoney)) {
				continue;
			}
			
			m_CorrectAnswerValue = nItems;
			int wrongAnswer1, wrongAnswer2;
			GenerateWrongAnswers(m_CorrectAnswerValue, out wrongAnswer1, out wrongAnswer2);
			
			m_MoneyGameMenuScript.SetTopDraggableFieldValues(m_CorrectAnswerValue,
				wrongAnswer1,
				wrongAnswer2,
				string.Empty);
		
			// The bottom row gets its own wrong answers drawn around the change amount.
			m_CorrectAnswerValue2 = m_TotalMoney - itemsValue;
			GenerateWrongAnswers(m_CorrectAnswerValue2, out wrongAnswer1, out wrongAnswer2);
			
			m_MoneyGameMenuScript.SetBottomDraggableFieldValues(m_CorrectAnswerValue2,
				wrongAnswer1,
				wrongAnswer2,
				string.Empty);
			
			done = true;
		}
	}
	
	public void CheckHowManyItemsHowMuchMoneyLeftAnswer() {
		
		// The round scores only when both the item count and the change are right; one correct row
		// alone counts as wrong.
		if (m_MoneyGameMenuScript.GetTopRowDropAreaValue() == m_CorrectAnswerValue && m_MoneyGameMenuScript.GetBottomRowDropAreaValue() == m_CorrectAnswerValue2) {
			m_CorrectAnswers++;
			CorrectAnswerFeedback();
		}
		else {
			WrongAnswerFeedback();
		}
		
		m_TotalAnswers++;
		
		if (m_TotalAnswers < m_RoundsToPlay) {
			StartCoroutine(DelayedRestart());
		} else {
			StartCoroutine(DelayedShowEndScreen());
		}
	}
	
	#endregion
	
	#region HELPER METHODS
	
	void GenerateWrongAnswers(int p_CorrectAnswer, out int p_WrongAnswer1, out int p_WrongAnswer2) {
		
		// A correct answer of 0 always gets the fixed wrong answers 1 and 2, because the drawing
		// below could not find two distinct non-negative values near zero.
		if (p_CorrectAnswer == 0) {
			p_WrongAnswer1 = 1;
			p_WrongAnswer2 = 2;
			return;
		}
		
		// In about one round out of three the straddling pair is allowed, so both wrong answers
		// sometimes sit on opposite sides of the correct one.
		bool skipCheck = Random.Range(0, 3) == 0;
		// The spread grows by one for every 8 in the answer: a correct answer of 20 gives 3, so
		// wrong answers are drawn from 17 to 23.
		int wrongAnswerLimits = 1 + p_CorrectAnswer / 8;
				
		do {
			p_WrongAnswer1 = p_CorrectAnswer + Random.Range(-wrongAnswerLimits, wrongAnswerLimits + 1);
			p_WrongAnswer2 = p_CorrectAnswer + Random.Range(-wrongAnswerLimits, wrongAnswerLimits + 1);
			
			Debug.Log("GenerateWrongAnswers " + p_CorrectAnswer + " " + p_WrongAnswer1 + " " + p_WrongAnswer2);
			
			if (!skipCheck && wrongAnswerLimits > 1 &&
				((p_WrongAnswer1 > p_CorrectAnswer && p_WrongAnswer2 < p_CorrectAnswer) ||
				(p_WrongAnswer1 < p_CorrectAnswer && p_WrongAnswer2 > p_CorrectAnswer))) {
				// Equal wrong answers fail the condition below, so the straddling pair is redrawn. With
				// a spread of 1 only straddling pairs exist, so they are kept.
				p_WrongAnswer2 = p_WrongAnswer1;
				
			}
		}
		while (p_CorrectAnswer == p_WrongAnswer1 || p_CorrectAnswer == p_WrongAnswer2 || p_WrongAnswer1 == p_WrongAnswer2 || p_WrongAnswer1 < 0 || p_WrongAnswer2 < 0);
	}
	
	void RandomizeItemSprites() {
		
		List<string> selectedSprites = new List<string>();
		// Picks three different names, so m_ItemSpriteNames must hold at least three distinct
		// entries or the loop never ends.
		while (selectedSprites.Count < 3) {
			string spriteName = m_ItemSpriteNames.GetRandomElement();
			if (!selectedSprites.Contains(spriteName)) {
				selectedSprites.Add(spriteName);
			}
		}
		
		m_MoneyGameMenuScript.SetItem1Sprite(selectedSprites[0]);
		m_MoneyGameMenuScript.SetItem2Sprite(selectedSprites[1]);
		m_MoneyGameMenuScript.SetItem3Sprite(selectedSprites[2]);
	}
	
	int GetRandomItemPrice() {
		// The + 1 makes m_MaxItemPrice3rdGrade itself a possible price.
		return Random.Range(m_MinItemPrice3rdGrade, m_MaxItemPrice3rdGrade + 1);
	}
	
	/// <summary>
	/// Stores the price and shows it on the menu with a euro suffix; the item 2 and item 3 setters
	/// work the same way.
	/// </summary>
	void SetItem1Price(int p_Price) {
		m_Item1Price = p_Price;
		m_MoneyGameMenuScript.SetItem1Price(p_Price.ToString() + " €");
	}
	
	void SetItem2Price(int p_Price) {
		m_Item2Price = p_Price;
		m_MoneyGameMenuScript.SetItem2Price(p_Price.ToString() + " €");
	}
	
	void SetItem3Price(int p_Price) {
		m_Item3Price = p_Price;
		m_MoneyGameMenuScript.SetItem3Price(p_Price.ToString() + " €");
	}
	
	#endregion
	
	#endregion
}
