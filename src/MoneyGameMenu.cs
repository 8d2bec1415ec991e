/*
 * Drives the money game screen: it holds five alternative GUI layouts, one per question type, and
 * shows only the one the game asks for. ActivateQuestionTypeGUI activates that layout, binds the
 * matching answer check on MoneyGame, re-finds the labels, sprites, draggable fields and drop
 * areas inside it, and resets every draggable field and drop area. The game then fills the layout
 * through the setter methods, which do nothing for parts the current layout lacks. Drop area
 * changes turn the check button on or off, and the pause and tutorial buttons slow time and record
 * a pause so that the next Initialise resumes rather than restarts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MoneyGameMenu : IMenu
{
	/// <summary>
	/// Each feedback sprite needs a TweenAlpha component on the same object, which
	/// ShowCorrectFeedback and ShowWrongFeedback restart.
	/// </summary>
	[SerializeField]
	UISprite CorrectFeedback, WrongFeedback;

	// Game GUI container game objects, only the one for the current question type is set active in ActivateQuestionTypeGUI
	[SerializeField]
	GameObject m_HowMuchMoneyLeftElements;

	[SerializeField]
	GameObject m_HowManyItemsElements;

	[SerializeField]
	GameObject m_CalculateTotalElements;

	[SerializeField]
	GameObject m_CalculateTotalSimilarElements;

	[SerializeField]
	GameObject m_HowManyItemsHowMuchMoneyLeftElements;

	/// <summary>
	/// The container chosen by the last ActivateQuestionTypeGUI call; every lookup in
	/// SetupGUIElementReferences and SetDraggableFieldsLockState searches below it.
	/// </summary>
	GameObject m_ActiveGameGUIRoot;

	List<DraggableNumberField> m_TopRowNumberFields;
	List<DraggableNumberField> m_BottomRowNumberFields;

	NumberFieldDropArea m_TopRowDropArea;
	NumberFieldDropArea m_BottomRowDropArea;

	UILabel m_QuestionDisplayLabel;
	UILabel m_AnswerDisplayLabel;
	UILabel m_CheckButtonLabel;
	UIButton m_CheckButtonScript;

	/// <summary>
	/// Bound to the MoneyGame check method for the current question type; it stays null until the
	/// first ActivateQuestionTypeGUI call, so a check click before then only plays the sound.
	/// </summary>
	Action m_CheckAnswerMethod;

	/// <summary>
	/// Set by the pause and tutorial buttons so that the next Initialise clears it instead of
	/// calling StartGame again.
	/// </summary>
	bool m_IsPaused;

	UISprite m_BankNote1Sprite;

	UISprite m_BankNote2Sprite;

	UISprite m_Coin1Sprite;

	UISprite m_Coin2Sprite;

	UISprite m_Coin3Sprite;

	UISprite m_Coin4Sprite;

	UISprite m_Coin5Sprite;


	UISprite m_Item1Sprite;

	UISprite m_Item2Sprite;

	UISprite m_Item3Sprite;

	UILabel m_Item1PriceLabel;

	UILabel m_Item2PriceLabel;

	UILabel m_Item3PriceLabel;

	public override void Initialise()
	{
		// A fresh open starts a new game, while a return from the pause or tutorial screen keeps
		// the current round.
		if(!m_IsPaused)
		{
			MoneyGame.Instance.StartGame();
		}
		else
		{
			m_IsPaused = false;
		}
	}

	public void ActivateQuestionTypeGUI(MoneyGameQuestionType p_QuestionType)
	{
		// All five containers are switched off first so that only one layout is ever visible,
		// whichever one was active before.
		m_CalculateTotalElements.SetActive(false);
		m_CalculateTotalSimilarElements.SetActive(false);
		m_HowManyItemsElements.SetActive(false);
		m_HowManyItemsHowMuchMoneyLeftElements.SetActive(false);
		m_HowMuchMoneyLeftElements.SetActive(false);

		// A question type matched by no case leaves m_ActiveGameGUIRoot and m_CheckAnswerMethod as
		// they were.
		switch(p_QuestionType)
		{
		case MoneyGameQuestionType.CalculateTotal:
			m_ActiveGameGUIRoot = m_CalculateTotalElements;
			m_CheckAnswerMethod = MoneyGame.Instance.CheckCalculateTotalAnswer;
			break;
		case MoneyGameQuestionType.CalculateTotalSimilarItems:
			m_ActiveGameGUIRoot = m_CalculateTotalSimilarElements;
			m_CheckAnswerMethod = MoneyGame.Instance.CheckCalculateTotalSimilarAnswer;
			break;
		case MoneyGameQuestionType.HowManyItems:
			m_ActiveGameGUIRoot = m_HowManyItemsElements;
			m_CheckAnswerMethod = MoneyGame.Instance.CheckHowManyItemsAnswer;
			break;
		case MoneyGameQuestionType.HowManyItemsHowMuchMoneyLeft:
			m_ActiveGameGUIRoot = m_HowManyItemsHowMuchMoneyLeftElements;
			m_CheckAnswerMethod = MoneyGame.Instance.CheckHowManyItemsHowMuchMoneyLeftAnswer;
			break;
		case MoneyGameQuestionType.HowMuchMoneyLeft:
			m_ActiveGameGUIRoot = m_HowMuchMoneyLeftElements;
			m_CheckAnswerMethod = MoneyGame.Instance.CheckHowMuchMoneyLeftAnswer;
			break;
		}

		// The root is activated before the lookups, because GetComponentsInChildren without
		// includeInactive skips components on inactive objects.
		m_ActiveGameGUIRoot.SetActive(true);

		// References are rebuilt for every question, and parts the new layout lacks are set to
		// null so that the setters skip them; ResetAllElements runs after this so that it colours
		// the answer label of the new layout.
		SetupGUIElementReferences();
		ResetAllElements();
	}

	void SetupGUIElementReferences()
	{
		// The layout must contain a "Button" object with direct children "Label" and "Sprite", or
		// the lookups that follow throw.
		GameObject l_CheckButton = m_ActiveGameGUIRoot.FindChildRecursive("Button");

		m_CheckButtonLabel = l_CheckButton.transform.Find("Label").GetComponent<UILabel>();
		m_CheckButtonLabel.text = Framework.Localizer.Localize("LABEL_CHECK_BUTTON");

		m_CheckButtonScript = l_CheckButton.transform.Find("Sprite").GetComponent<UIButton>();

		GameObject l_TopRow = m_ActiveGameGUIRoot.FindChildRecursive("DraggableFieldsTop");


		if(l_TopRow != null)
		{
			// The list is copied so that SetTopDraggableFieldValues can reorder it without
			// touching the component array.
			m_TopRowNumberFields = new List<DraggableNumberField>(l_TopRow.GetComponentsInChildren<DraggableNumberField>());
			m_TopRowDropArea = l_TopRow.GetComponentInChildren<NumberFieldDropArea>();
		}
		else
		{
			m_TopRowNumberFields = null;
			m_TopRowDropArea = null;
		}

		GameObject l_BottomRow = m_ActiveGameGUIRoot.FindChildRecursive("DraggableFieldsBottom");
		if(l_BottomRow != null)
		{
			m_BottomRowNumberFields = new List<DraggableNumberField>(l_BottomRow.GetComponentsInChildren<DraggableNumberField>());
			m_BottomRowDropArea = l_BottomRow.GetComponentInChildren<NumberFieldDropArea>();
		}
		else
		{
			m_BottomRowNumberFields = null;
			m_BottomRowDropArea = null;
		}

		GameObject l_QuestionDisplay = m_ActiveGameGUIRoot.FindChildRecursive("QuestionDisplay");
		if(l_QuestionDisplay != null)
		{
			m_QuestionDisplayLabel = l_QuestionDisplay.transform.Find("QuestionLabel").GetComponent<UILabel>();
			
			// BankNote1 marks a layout that shows money; the other six sprite objects must then
			// also be direct children of QuestionDisplay.
			if(l_QuestionDisplay.transform.Find("BankNote1") != null)
			{
				m_BankNote1Sprite = l_QuestionDisplay.transform.Find("BankNote1").GetComponent<UISprite>();
				m_BankNote2Sprite = l_QuestionDisplay.transform.Find("BankNote2").GetComponent<UISprite>();
				
				m_Coin1Sprite = l_QuestionDisplay.transform.Find("Coin1").GetComponent<UISprite>();
				m_Coin2Sprite = l_QuestionDisplay.transform.Find("Coin2").GetComponent<UISprite>();
				m_Coin3Sprite = l_QuestionDisplay.transform.Find("Coin3").GetComponent<UISprite>();
				m_Coin4Sprite = l_QuestionDisplay.transform.Find("Coin4").GetComponent<UISprite>();
				m_Coin5Sprite = l_QuestionDisplay.transform.Find("Coin5").GetComponent<UISprite>();
			}
			else
			{
				m_BankNote1Sprite = null;
				m_BankNote2Sprite = null;
				
				m_Coin1Sprite = null;
				m_Coin2Sprite = null;
				m_Coin3Sprite = null;
				m_Coin4Sprite = null;
				m_Coin5Sprite = null;
			}
		}
		else
		{
			m_QuestionDisplayLabel = null;
		}

		GameObject l_AnswerDisplay = m_ActiveGameGUIRoot.FindChildRecursive("AnswerDisplay");
		if(l_AnswerDisplay != null)
		{
			m_AnswerDisplayLabel = l_AnswerDisplay.GetComponentInChildren<UILabel>();
		}
		else
		{
			m_AnswerDisplayLabel = null;
		}

		// Transform.FindChild only searches direct children, so the item displays must sit right
		// below the root, unlike the parts found by FindChildRecursive.
		Transform l_ItemDisplay1LowerGrades = m_ActiveGameGUIRoot.transform.FindChild("ItemDisplay1_LowerGrades");
		if(l_ItemDisplay1LowerGrades != null)
		{
			// This panel is hidden whenever the layout contains it.
			l_ItemDisplay1LowerGrades.gameObject.SetActive(false);
		}

		Transform l_ItemDisplay1 = m_ActiveGameGUIRoot.transform.FindChild("ItemDisplay1");
		if(l_ItemDisplay1 != null)
		{
			m_Item1Sprite = l_ItemDisplay1.Find("itemSprite").GetComponent<UISprite>();
			m_Item1PriceLabel = l_ItemDisplay1.Find("priceLabel").GetComponent<UILabel>();
		}
		else
		{
			m_Item1Sprite = null;
			m_Item1PriceLabel = null;
		}

		Transform l_ItemDisplay2 = m_ActiveGameGUIRoot.transform.FindChild("ItemDisplay2");
		if(l_ItemDisplay2 != null)
		{
			m_Item2Sprite = l_ItemDisplay2.Find("itemSprite").GetComponent<UISprite>();
			m_Item2PriceLabel = l_ItemDisplay2.Find("priceLabel").GetComponent<UILabel>();
		}
		else
		{
			m_Item2Sprite = null;
			m_Item2PriceLabel = null;
		}

		Transform l_ItemDisplay3 = m_ActiveGameGUIRoot.transform.FindChild("ItemDisplay3");
		if(l_ItemDisplay3 != null)
		{
			m_Item3Sprite = l_ItemDisplay3.Find("itemSprite").GetComponent<UISprite>();
			m_Item3PriceLabel = l_ItemDisplay3.Find("priceLabel").GetComponent<UILabel>();
		}
		else
		{
			m_Item3Sprite = null;
			m_Item3PriceLabel = null;
		}
	}

	void ResetAllElements()
	{
		// Fields under the whole "2D GUI" object are reset, not only those in the active layout,
		// but inactive objects are skipped, so this reaches the newly activated layout.
		DraggableNumberField[] l_DraggableFields = GameObject.Find("2D GUI").GetComponentsInChildren<DraggableNumberField>();
		foreach(DraggableNumberField draggable in l_DraggableFields)
		{
			// Unlocking comes before SnapBack so that fields locked in the last round can be
			// dragged again.
			draggable.SetLockState(false);
			draggable.SnapBack();
		}

		NumberFieldDropArea[] l_DropFields = GameObject.Find("2D GUI").GetComponentsInChildren<NumberFieldDropArea>();
		foreach(NumberFieldDropArea drop in l_DropFields)
		{
			// Drop areas are cleared after the fields snap back, and every answer total starts
			// again from zero.
			drop.Reset();
		}

		SetAnswerDisplayColor(Color.black);
	}

	public void OnPauseButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		m_IsPaused = true;
		// Epsilon rather than zero leaves time running very slowly; the tutorial screen sets the
		// scale back to 1 when it closes.
		Time.timeScale = Mathf.Epsilon;
		Framework.MenuManager.ActivateMenu("MoneyGamePauseMenu", false);
	}

	public void OnShowTutorialButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		Time.timeScale = Mathf.Epsilon;
		m_IsPaused = true;
		Framework.MenuManager.ActivateMenu("MoneyGameTutorialScreen", false);
	}

	public void OnCheckButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		if(m_CheckAnswerMethod != null)
		{
			m_CheckAnswerMethod();
		}
	}

	public void SetCheckButtonEnabledState(bool p_IsEnabled)
	{
		// Needs SetupGUIElementReferences to have run, because m_CheckButtonScript is only set
		// there.
		m_CheckButtonScript.isEnabled = p_IsEnabled;
	}

	public override void OnBackButtonClicked()
	{
		OnPauseButtonClicked();
	}

	public void ShowCorrectFeedback()
	{
		CorrectFeedback.gameObject.SetActive(true);
		TweenAlpha l_Tween = CorrectFeedback.GetComponent<TweenAlpha>();
		l_Tween.enabled = true;
		// The tween waits one second less than the pause between rounds, so with
		// DelayBetweenRounds at 3 its delay is 2.
		l_Tween.delay = MoneyGame.Instance.DelayBetweenRounds - 1;
		// ResetToBeginning replays the tween from its start each time feedback is shown, even when
		// it already ran in an earlier round.
		l_Tween.ResetToBeginning();
		SetAnswerDisplayColor(Color.green);
	}

	public void ShowWrongFeedback()
	{
		WrongFeedback.gameObject.SetActive(true);
		TweenAlpha l_Tween = WrongFeedback.GetComponent<TweenAlpha>();
		l_Tween.enabled = true;
		l_Tween.delay = MoneyGame.Instance.DelayBetweenRounds - 1;
		l_Tween.ResetToBeginning();
		SetAnswerDisplayColor(Color.red);
	}

	public void HideFeedback()
	{
		CorrectFeedback.gameObject.SetActive(false);
		WrongFeedback.gameObject.SetActive(false);
	}

	public void SetItem1Sprite(string p_SpriteName)
	{
		if(m_Item1Sprite != null)
		{
			m_Item1Sprite.spriteName = p_SpriteName;		
		}
	}
	
	public void SetItem2Sprite(string p_SpriteName)
	{
		if(m_Item2Sprite != null)
		{
			m_Item2Sprite.spriteName = p_SpriteName;		
		}
	}

	public void SetItem3Sprite(string p_SpriteName)
	{
		if(m_Item3Sprite != null)
		{
			m_Item3Sprite.spriteName = p_SpriteName;		
		}
	}

	public void SetItem1Price(string p_PriceLabelText)
	{
		if(m_Item1PriceLabel != null)
		{
			m_Item1PriceLabel.text = p_PriceLabelText;
		}
	}

	public void SetItem2Price(string p_PriceLabelText)
	{
		if(m_Item2PriceLabel != null)
		{
			m_Item2PriceLabel.text = p_PriceLabelText;
		}
	}

	public void SetItem3Price(string p_PriceLabelText)
	{
		if(m_Item3PriceLabel != null)
		{
			m_Item3PriceLabel.text = p_PriceLabelText;
		}
	}

	/// <summary>
	/// A null bank note disables its sprite component rather than deactivating the game object, so
	/// the slot stays in the layout but draws nothing.
	/// </summary>
	public void SetBankNotes(BankNote p_BankNote1, BankNote p_BankNote2)
	{
		if(p_BankNote1 != null)
		{
			m_BankNote1Sprite.enabled = true;
			m_BankNote1Sprite.spriteName = p_BankNote1.SpriteName;		
		}
		else
		{
			m_BankNote1Sprite.enabled = false;
		}

		if(p_BankNote2 != null)
		{
			m_BankNote2Sprite.enabled = true;
			m_BankNote2Sprite.spriteName = p_BankNote2.SpriteName;		
		}
		else
		{
			m_BankNote2Sprite.enabled = false;
		}
	}

	public void SetCoins(Coin p_Coin1, Coin p_Coin2, Coin p_Coin3, Coin p_Coin4, Coin p_Coin5)
	{
		if(p_Coin1 != null)
		{
			m_Coin1Sprite.enabled = true;
			m_Coin1Sprite.spriteName = p_Coin1.SpriteName;	
			// Sprite sizes are rounded up to whole pixels, so dimensions of 31.2 by 30.0 give a 32
			// by 30 sprite.
			m_Coin1Sprite.width = Mathf.CeilToInt(p_Coin1.SpriteDimensions.x);
			m_Coin1Sprite.height = Mathf.CeilToInt(p_Coin1.SpriteDimensions.y);	
		}
		else
		{
			m_Coin1Sprite.enabled = false;
		}

		if(p_Coin2 != null)
		{
			m_Coin2Sprite.enabled = true;
			m_Coin2Sprite.spriteName = p_Coin2.SpriteName;
			m_Coin2Sprite.width = Mathf.CeilToInt(p_Coin2.SpriteDimensions.x);
			m_Coin2Sprite.height = Mathf.CeilToInt(p_Coin2.SpriteDimensions.y);		
		}
		else
		{
			m_Coin2Sprite.enabled = false;
		}
		
		if(p_Coin3 != null)
		{
			m_Coin3Sprite.enabled = true;
			m_Coin3Sprite.spriteName = p_Coin3.SpriteName;	
			m_Coin3Sprite.width = Mathf.CeilToInt(p_Coin3.SpriteDimensions.x);
			m_Coin3Sprite.height = Mathf.CeilToInt(p_Coin3.SpriteDimensions.y);	
		}
		else
		{
			m_Coin3Sprite.enabled = false;
		}
		
		if(p_Coin4 != null)
		{
			m_Coin4Sprite.enabled = true;
			m_Coin4Sprite.spriteName = p_Coin4.SpriteName;
			m_Coin4Sprite.width = Mathf.CeilToInt(p_Coin4.SpriteDimensions.x);
			m_Coin4Sprite.height = Mathf.CeilToInt(p_Coin4.SpriteDimensions.y);		
		}
		else
		{
			m_Coin4Sprite.enabled = false;
		}
		
		if(p_Coin5 != null)
		{
			m_Coin5Sprite.enabled = true;
			m_Coin5Sprite.spriteName = p_Coin5.SpriteName;	
			m_Coin5Sprite.width = Mathf.CeilToInt(p_Coin5.SpriteDimensions.x);
			m_Coin5Sprite.height = Mathf.CeilToInt(p_Coin5.SpriteDimensions.y);	
		}
		else
		{
			m_Coin5Sprite.enabled = false;
		}
	}

	void SetAnswerDisplayColor(Color p_Color)
	{
		if(m_AnswerDisplayLabel != null)
		{
			m_AnswerDisplayLabel.color = p_Color;
		}
	}

	public void SetQuestionDisplayText(string p_Text)
	{
		if(m_QuestionDisplayLabel != null)
		{
			m_QuestionDisplayLabel.text = p_Text;
		}
	}

	public void SetDraggableFieldsLockState(bool p_State)
	{
		DraggableNumberField[] l_DraggableFields = m_ActiveGameGUIRoot.GetComponentsInChildren<DraggableNumberField>();
		foreach(DraggableNumberField draggable in l_DraggableFields)
		{
			draggable.SetLockState(p_State);
		}
	}

	public void SetTopDraggableFieldValues(int p_Value1, int p_Value2, int p_Value3, string p_PostFix)
	{
		// Shuffle is applied before the values are set, so the three values go to whichever fields
		// then sit at indices 0, 1 and 2; the row needs at least three fields.
		m_TopRowNumberFields.Shuffle();
		if(m_TopRowNumberFields != null)
		{
			m_TopRowNumberFields[0].SetValue(p_Value1, p_PostFix);
			m_TopRowNumberFields[1].SetValue(p_Value2, p_PostFix);
			m_TopRowNumberFields[2].SetValue(p_Value3, p_PostFix);
		}
	}

	public void SetBottomDraggableFieldValues(int p_Value1, int p_Value2, int p_Value3, string p_PostFix)
	{
		m_BottomRowNumberFields.Shuffle();
		if(m_BottomRowNumberFields != null)
		{
			m_BottomRowNumberFields[0].SetValue(p_Value1, p_PostFix);
			m_BottomRowNumberFields[1].SetValue(p_Value2, p_PostFix);
			m_BottomRowNumberFields[2].SetValue(p_Value3, p_PostFix);
		}
	}

	/// <summary>
	/// The check button is enabled only when every row the layout has holds at least one field; a
	/// missing row does not block it. With a top row holding one field and an empty bottom row, the
	/// button ends disabled.
	/// </summary>
	public void NumberFieldDropAreaContentChanged()
	{
		m_CheckButtonScript.isEnabled = true;

		if(m_TopRowDropArea != null)
		{
			Debug.Log("m_TopRowDropArea value " + m_TopRowDropArea.TotalContainedValue);

			if(!m_TopRowDropArea.HasDraggableElement)
			{
				m_CheckButtonScript.isEnabled = false;
			}
		}

		if(m_BottomRowDropArea != null)
		{
			Debug.Log("m_BottomRowDropArea value " + m_BottomRowDropArea.TotalContainedValue);


			if(!m_BottomRowDropArea.HasDraggableElement)
			{
				m_CheckButtonScript.isEnabled = false;
			}
		}
		Debug.Log("CheckButton.isEnabled changed to " + m_CheckButtonScript.isEnabled);
	}

	/// <summary>
	/// Returns 0 both when the layout has no top row and when its drop area is empty.
	/// </summary>
	public int GetTopRowDropAreaValue()
	{
		if(m_TopRowDropArea != null)
		{
			return m_TopRowDropArea.TotalContainedValue;
		}
		return 0;
	}

	public int GetBottomRowDropAreaValue()
	{
		if(m_BottomRowDropArea != null)
		{
			return m_BottomRowDropArea.TotalContainedValue;
		}
		return 0;
	}

}
