/*
 * Builds the level map for the operator the player picked. Initialise keeps one of two scroll
 * views and parses a per-operator text resource into LevelInfo. It then calls UpdateMapLevels,
 * which draws each level button, the pack lock buttons and the boss icons. In the Torvotor layout
 * each level button is cloned from LevelButtonTemplate at a placeholder node, labelled from
 * LevelInfo and given a per-map background, and its star sprites are dimmed by stars earned.
 * Buttons are renamed ButtonN, and StartLevelClicked parses that name back into a level number, so
 * both methods must agree on the naming.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BMR2_MapMenu : MapMenu
{
	public UIScrollView MapScrollView;
	public UIScrollView MapScrollViewTorvotor;
	public GameObject LevelButtonTemplate;
	public GameObject ClockGameButton;
	public GameObject MoneyGameButton;

	/// <summary>
	/// Whichever scroll view survives Initialise; ResetPosition is called on it at the end of
	/// Initialise.
	/// </summary>
	private UIScrollView liveScrollView;
	
	/// <summary>
	/// When true, level buttons are rebuilt from LevelButtonTemplate at placeholder nodes and
	/// labelled from LevelInfo; when false, existing LevelN children are used as they are.
	/// </summary>
	private bool useTorvotorMap = true;
	
	/// <summary>
	/// Maps a level number to the semicolon-split fields of one label line: field 0 is the key,
	/// field 1 the middle text or fraction pair, field 2 the lower text.
	/// </summary>
	private Dictionary<int, string[]> LevelInfo = new Dictionary<int, string[]>();
	
	public override void Initialise()
	{
		// A view is destroyed only when both are assigned, and the destroyed view's field is set
		// to null so later code never touches a destroyed object.
		if (MapScrollView != null && MapScrollViewTorvotor != null)
		{
			DestroyImmediate(useTorvotorMap ? MapScrollView.gameObject : MapScrollViewTorvotor.gameObject);
			(!useTorvotorMap ? MapScrollView : MapScrollViewTorvotor).gameObject.SetActive(true);

			if(useTorvotorMap)
			{
				MapScrollView = null;
				liveScrollView = MapScrollViewTorvotor;
			}
			else
			{
				MapScrollViewTorvotor = null;
				liveScrollView = MapScrollView;
			}
		}
		
		base.Initialise();
		
		string mapLabels = string.Empty;
		
		// CurrentMapNumber is cast to OperatorType to pick the label resource; a value with no
		// case leaves mapLabels empty, so LevelInfo ends up empty and the level labels are blank.
		switch((OperatorType) BMR2_GameManager.Instance.CurrentMapNumber)
		{
		case OperatorType.PlusAndMinus:
			mapLabels = Resources.Load<TextAsset> ("MapMenuLabels3rdAddSub").text;
			break;
		case OperatorType.Multiplication:
			mapLabels = Resources.Load<TextAsset> ("MapMenuLabels3rdMult").text;
			break;
		case OperatorType.Division:
			mapLabels = Resources.Load<TextAsset> ("MapMenuLabels3rdDiv").text;
			break;
		case OperatorType.Fraction:
			mapLabels = Resources.Load<TextAsset> ("MapMenuLabels3rdFrac").text;
			break;
		case OperatorType.Equation:
			mapLabels = Resources.Load<TextAsset> ("MapMenuLabels3rdEqu").text;
			break;
		}
		
		if(useTorvotorMap)
		{
			LevelInfo.Clear ();
			
			// Splitting on both \n and \r with empty entries removed reads LF and CRLF files
			// alike. Each line must start with an integer: int.Parse throws on a non-number and
			// Add throws on a repeated level number.
			foreach(string line in mapLabels.Split (new string[] {"\n", "\r"}, System.StringSplitOptions.RemoveEmptyEntries))
			{
				string[] splitLine = line.Split (';');
				LevelInfo.Add (int.Parse (splitLine[0]), splitLine);
			}

			if(LevelButtonTemplate != null)
			{
				LevelButtonTemplate.SetActive (false);
			}
		}
		
		//Hide placeholder node
		transform.FindChildRecursive ("03 Map").gameObject.SetActive (false);
		
		// LevelInfo must be filled before this call, because DrawLevelDataOnMap reads it for every
		// level.
		UpdateMapLevels ();
		
		liveScrollView.ResetPosition ();
	}

	/// <summary>
	/// Stars and lock state are looked up with the zero-based index i, while the drawn level number
	/// is i + 1, so index 0 becomes Level1.
	/// </summary>
	public void UpdateMapLevels ()
	{
		List<List<int>> starsPerLevel = BMR2_SaveDataManager.BMR2_ProfileData.StarsPerLevel;

		for (int i = 0; i < BMR2_GameManager.Instance.NumberOfLevels; i++)
		{
			int levelNumber = i + 1;
			int numberOfStars = starsPerLevel [BMR2_GameManager.Instance.CurrentMapNumber] [i];
			DrawLevelDataOnMap (levelNumber, numberOfStars, BMR2_GameManager.Instance.IsLevelLocked (BMR2_GameManager.Instance.CurrentMapNumber, i));
		}
		
		MoneyGameButton.SetActive(false);

		// Hides every pack lock first (NumberOfLevels / 3 packs, integer division). It then shows
		// only locks 1, 5 and 10, keyed to whether level index 3, 15 or 30 (levels 4, 16, 31) is
		// still locked. These match StartLevelClicked's pack formula, e.g. (16 - 4) / 3 + 1 = 5.
		for (int i = 1; i <= BMR2_GameManager.Instance.NumberOfLevels / 3; i++)
		{
			SetLockVisibility (i, false);
		}
		
		SetLockVisibility (1, BMR2_GameManager.Instance.IsLevelLocked (BMR2_GameManager.Instance.CurrentMapNumber, 3));
		SetLockVisibility (5, BMR2_GameManager.Instance.IsLevelLocked (BMR2_GameManager.Instance.CurrentMapNumber, 15));
		SetLockVisibility (10, BMR2_GameManager.Instance.IsLevelLocked (BMR2_GameManager.Instance.CurrentMapNumber, 30));

		UpdateMapBosses ();
	}

	/// <summary>
	/// Icon i among Boss1 to Boss14 asks GetBossNumber for level i * 3. A boss number is 1-based
	/// into bossList; 0, or a number past the end of the list, hides the icon.
	/// </summary>
	public void UpdateMapBosses ()
	{
		for (int i = 1; i < 15; i++)
		{
			UISprite bossSprite = EngineExtensions.FindChildRecursive (gameObject, "Boss" + i).GetComponent<UISprite> ();
			int bossNumber = BMR2_GameManager.Instance.GetBossNumber (i * 3);
			
			if (bossNumber == 0 || (bossNumber - 1 >= BMR2_GameManager.Instance.bossList.Count))
				bossSprite.enabled = false;
			else
			{
				bossSprite.enabled = true;
				SO_Boss boss = BMR2_GameManager.Instance.bossList [bossNumber - 1];
				UISpriteData spriteData = bossSprite.atlas.GetSprite (boss.bossSpriteName);
				bossSprite.spriteName = boss.bossSpriteName;
				// Keeps the sprite's aspect ratio, padding included, at the current height using
				// integer arithmetic: an 80x40 sprite with no padding at height 100 gives width
				// 100 * 80 / 40 = 200.
				bossSprite.width = bossSprite.height * (spriteData.width + spriteData.paddingLeft + spriteData.paddingRight) / (spriteData.height + spriteData.paddingTop + spriteData.paddingBottom);
			}
		}
	}

	public void SetLockVisibility (int p_LevelPackNumber, bool p_Locked)
	{
	    // Pack lock buttons are named LockButtonN; a missing one is skipped silently.
	    GameObject lockButton = EngineExtensions.FindChildRecursive (gameObject, "LockButton" + p_LevelPackNumber);
		if (lockButton != null)
		{
		    NGUITools.SetActive (lockButton, p_Locked);
		}
	}

	/// <summary>
	/// Draw the number of stars earned on a level
	/// </summary>
	public void DrawLevelDataOnMap (int p_LevelNumber, int p_NumberOfStars, bool p_Locked)
	{
		string levelName = "Level" + p_LevelNumber;
		GameObject level = EngineExtensions.FindChildRecursive (gameObject, levelName);
		
		// The old LevelN is destroyed before cloning, so repeated calls rebuild the button rather
		// than add a second one.
		if(useTorvotorMap) //Torvotor re-position
		{
			string placeholderName = "Placeholder" + p_LevelNumber;
			GameObject placeHolder = EngineExtensions.FindChildRecursive (gameObject, placeholderName);
			placeHolder.SetActive (false);
			
			//Cleanup first
			if (level != null)
			{
				DestroyImmediate (level);
			}
			
			level = Instantiate (LevelButtonTemplate) as GameObject;
			
			level.transform.parent = placeHolder.transform.parent;
			level.transform.localScale = placeHolder.transform.localScale;
			// Position comes from the placeholder's first child in world space, while scale and
			// rotation are copied locally from the placeholder itself.
			level.transform.position = placeHolder.transform.GetChild (0).position;
			level.transform.localRotation = placeHolder.transform.localRotation;
			level.SetActive (true);
			level.name = levelName;
			// StartLevelClicked relies on this ButtonN name: it strips the first six characters of
			// the sender's name to read the level number.
			EngineExtensions.FindChildRecursive (level, "Button").gameObject.name = "Button" + p_LevelNumber;
			EngineExtensions.FindChildRecursive (level, "Upper").GetComponent<UILabel> ().text = p_LevelNumber.ToString ();
			Transform normalTransform = EngineExtensions.FindChildRecursive (level, "Normal").transform;
			Transform fractionTransform = EngineExtensions.FindChildRecursive (level, "Fractions").transform;
			
			// A '|' in field 1 marks a fraction level. Field 1 is then read as two sides joined by
			// '-', each either top|bottom or a plain decimal; e.g. "1|2-0.5" shows one half on the
			// left and 0.5 on the right.
			bool isFractionLevel = LevelInfo.ContainsKey(p_LevelNumber) && LevelInfo[p_LevelNumber][1].Contains("|");
			
			normalTransform.gameObject.SetActive (true);
			fractionTransform.gameObject.SetActive (isFractionLevel);
			
			if(isFractionLevel)
			{
				string[] fractionSides = LevelInfo [p_LevelNumber] [1].Split('-');

				if((fractionSides[0]).Contains("|"))
				{
					string[] fraction = fractionSides[0].Split('|');
					fractionTransform.Find("LeftDecimal").gameObject.SetActive(false);
					fractionTransform.Find("LeftFraction").gameObject.SetActive(true);
					fractionTransform.Find("LeftFraction").Find("Top").GetComponent<UILabel>().text = fraction[0];
					fractionTransform.Find("LeftFraction").Find("Bottom").GetComponent<UILabel>().text = fraction[1];
				}
				else
				{
					fractionTransform.Find("LeftDecimal").gameObject.SetActive(true);
					fractionTransform.Find("LeftFraction").gameObject.SetActive(false);
					fractionTransform.Find("LeftDecimal").GetComponent<UILabel>().text = fractionSides[0];
				}
				
				if((fractionSides[1]).Contains("|"))
				{
					string[] fraction = fractionSides[1].Split('|');
					fractionTransform.Find("RightDecimal").gameObject.SetActive(false);
					fractionTransform.Find("RightFraction").gameObject.SetActive(true);
					fractionTransform.Find("RightFraction").Find("Top").GetComponent<UILabel>().text = fraction[0];
					fractionTransform.Find("RightFraction").Find("Bottom").GetComponent<UILabel>().text = fraction[1];
				}
				else
				{
					fractionTransform.Find("RightDecimal").gameObject.SetActive(true);
					fractionTransform.Find("RightFraction").gameObject.SetActive(false);
					fractionTransform.Find("RightDecimal").GetComponent<UILabel>().text = fractionSides[1];
				}
				
				// For fraction levels the middle label shows only the dash, because the Fractions
				// node draws the two sides.
				EngineExtensions.FindChildRecursive (normalTransform, "Middle").GetComponent<UILabel> ().text = "-";
			}
			else
			{
				EngineExtensions.FindChildRecursive (normalTransform, "Middle").GetComponent<UILabel> ().text = LevelInfo.ContainsKey(p_LevelNumber) ? LevelInfo[p_LevelNumber][1] : string.Empty;
			}

			UILabel lowerLabel = EngineExtensions.FindChildRecursive (normalTransform, "Lower").GetComponent<UILabel> ();
			lowerLabel.text = LevelInfo.ContainsKey(p_LevelNumber) ? LevelInfo[p_LevelNumber][2] : string.Empty;
		}
		
		// gets all UISprites in one of the levels to check the number of stars per level
		List<UISprite> uiSprites = new List<UISprite> ();
		
		// GetComponentsInChildren without arguments skips inactive children, so sprites under a
		// hidden Fractions node are not gathered.
		uiSprites.AddRange (level.GetComponentsInChildren<UISprite> ());

		// Indexed by CurrentMapNumber, so the order must match the map numbers set by the operator
		// selection menu: 0 plus and minus, 1 multiplication, 2 division, 3 fractions, 4 equation.
		string[] backgrounds = new []
		{
			"BMR2_3rdGrade_LevelSelectionButton_PlusAndMinus",
			"BMR2_3rdGrade_LevelSelectionButton_Multiplication",
			"BMR2_3rdGrade_LevelSelectionButton_Division",
			"BMR2_3rdGrade_LevelSelectionButton_Fractions",
			"BMR2_3rdGrade_LevelSelectionButton_Equation"
		};
		
		for (int i = 0; i < uiSprites.Count; i++)
		{
			if(uiSprites[i].name == "Background")
			{
				uiSprites[i].spriteName = backgrounds[BMR2_GameManager.Instance.CurrentMapNumber];
				break;
			}
		}

		// Only the first sprite whose parent name does not start with Stars is taken out of the
		// list before the loop stops; every sprite still in the list is faded by the alpha steps
		// below.
		for (int i = 0; i < uiSprites.Count; i++)
		{
			if (!uiSprites [i].transform.parent.gameObject.name.StartsWith("Stars"))
			{
				uiSprites.RemoveAt (i);
				break;
			}
		}

		// A locked level hides every listed sprite with alpha 0 and stops the button's scale
		// tween; the tween lookup checks only the direct children of the level for one named
		// ButtonN.
		if (p_Locked)
		{
			UIButton levelButton = level.GetComponentInChildren<UIButton> ();
			
			EnableLevelButton (levelButton, false);
			
			for (int i = 0; i < uiSprites.Count; i++)
			{
				uiSprites [i].alpha = 0.0f;
			}
			
			foreach (Transform child in level.transform)
			{
				if (child.gameObject.name == "Button" + p_LevelNumber)
				{
					child.gameObject.GetComponent<TweenScale> ().enabled = false;
				}
			}
		}
		else
		{
			UIButton levelButton = level.GetComponentInChildren<UIButton> ();
			
			EnableLevelButton (levelButton, true);

			foreach (Transform child in level.transform)
			{
				if (child.gameObject.name == "Button" + p_LevelNumber)
				{
					child.gameObject.GetComponent<TweenScale> ().enabled = true;
				}
			}
			
			// Star sprites named 2 and 3 are dimmed to 0.4 when not earned, so 2 stars dims only
			// sprite 3. A count outside 0 to 3 leaves alpha as it was.
			switch (p_NumberOfStars)
			{
			case 0:   
				for (int i = 0; i < uiSprites.Count; i++)
				{
					uiSprites [i].alpha = 0.4f;
				}
				break;
			case 1:
				for (int i = 0; i < uiSprites.Count; i++)
				{
					if (uiSprites [i].name == "2" || uiSprites [i].name == "3")
					{
						uiSprites [i].alpha = 0.4f;
					}
					else
					{
						uiSprites [i].alpha = 1;
					}
				}
				break;
			case 2:
				for (int i = 0; i < uiSprites.Count; i++)
				{
					if (uiSprites [i].name == "3")
					{
						uiSprites [i].alpha = 0.4f;
					}
					else
					{
						uiSprites [i].alpha = 1;
					} 
				}
				break;
			case 3:
				for (int i = 0; i < uiSprites.Count; i++)
				{
					uiSprites [i].alpha = 1;
				}   
				break;
			}
		}
	}

	public override void OnBackButtonClicked ()
	{
		Framework.SoundManager.Play ("MenuBack");

		// Back returns to operator selection when coming from any of these menus, from no recorded
		// menu, or from a menu whose object can't be found. MainMenu also leads there, and any
		// other menu is restored with ActivateLastMenu.
		if (
			Framework.MenuManager.PeekLastActiveMenu == "ShopMenu" ||
			Framework.MenuManager.PeekLastActiveMenu == "ProgressMenu" ||
			Framework.MenuManager.PeekLastActiveMenu == "MapMenu" ||
			Framework.MenuManager.PeekLastActiveMenu == "LoadingScreen" ||
			Framework.MenuManager.PeekLastActiveMenu == "EndScreenMenu" ||
			Framework.MenuManager.PeekLastActiveMenu == null ||
			Framework.MenuManager.FindMenuGameObject (Framework.MenuManager.PeekLastActiveMenu, false) == null
			)
		{
			Framework.MenuManager.ActivateMenu ("OperatorSelectionMenu", false);
		}
		else if (Framework.MenuManager.PeekLastActiveMenu == "MainMenu")
		{
			Framework.MenuManager.ActivateMenu ("OperatorSelectionMenu", false);
		}
		else
		{
			Framework.MenuManager.ActivateLastMenu (false);
		}
	}

	public override void OnLockShopButtonClicked (GameObject sender)
	{
		DisableAllPopUps ();
		// Opens the shop on its ThemesWindow page after closing any open popups.
		Framework.MenuManager.ActivateMenu ("ShopMenu", false, new object[] { "ThemesWindow" }, true);
	}
	
	public void StartLevelClicked (GameObject sender)
	{
		Framework.SoundManager.Play ("MenuClick");
		// Turns a sender named ButtonN into N, then into its pack with (N - 4) / 3 + 1 under
		// integer division: levels 4 to 6 give pack 1 and level 7 gives pack 2.
		string clickedButtonName = sender.name.Substring (6, sender.name.Length - 6);
		int level_number = int.Parse (clickedButtonName);
		int levelPackNumber = (level_number - 3 - 1) / 3 + 1;
		
		// IsLevelLocked takes the zero-based index, hence level_number - 1.
		if (!BMR2_GameManager.Instance.IsLevelLocked (BMR2_GameManager.Instance.CurrentMapNumber, level_number - 1))
		{
			// Theme, current level number and the analytics event are all set before the loading
			// screen and the Race scene are requested.
			LevelTheme theme = BMR2_GameManager.Instance.GetLevelTheme (level_number);
			
			Framework.ThemeManager.SetTheme ((int)theme);
			
			BMR2_GameManager.Instance.CurrentLevelNumber = level_number;
			
			GA.API.Design.NewEvent("LevelLaunched:" + theme.ToString() + ":Level" + level_number);
			
			Framework.MenuManager.ActivateMenu ("LoadingScreen", false);
			Framework.GameManager.LoadLevelAndSetSaveDataFlag ("Race", true);
		}
		else
		{
			// A locked level sends the player to its pack's unlock flow through the matching
			// LockButtonN; nothing happens if that button is absent.
			string lockButtonName = "LockButton" + levelPackNumber;
			GameObject lockButton = EngineExtensions.FindChildRecursive (gameObject, lockButtonName);
			
			if (lockButton != null)
			{
				OnUnlockMapPackButtonClicked (lockButton);
			}
		}
	}
	
	public void ClockGameButtonClicked ()
	{
		Framework.SoundManager.Play ("MenuClick");
		
		// Loads the clock game scene directly by name, without going through the menu manager.
		Application.LoadLevel("ClockGame");
	}
	
	public void MoneyGameButtonClicked()
	{
		Framework.SoundManager.Play ("MenuClick");
		
		Application.LoadLevel("MoneyGame");
	}
}
