/*
 * Shows a diploma screen for an award or for a share-to-unlock offer and lets the player post a
 * screenshot of it to Facebook or Twitter. Call DecideOnAward or DecideOnShareToUnlock first to
 * fill the shared award fields and pick a theme. Initialise then builds the labels, stars and
 * title from those fields and registers the social event listeners once. A share button starts
 * ShareRoutine, which captures and pads the screenshot and posts it. Facebook continues through
 * the Step2–Step4 callbacks, and DoRewarding pays out once a post succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook;
using SimpleJSON;
using UnityEngine;

public class DiplomaMenu : IMenu
{
	/// <summary>
	/// Shown in the share label as the reward for sharing a diploma; the unlock variant shows "3"
	/// instead.
	/// </summary>
	public const int ShareReward = 50;
	/// <summary>
	/// Parallel to diplomaTitleLanguages: index i holds the title texture for language i.
	/// </summary>
	public Texture2D[] diplomaTitleTextures = new Texture2D[8];
	public string[] diplomaTitleLanguages = new string[] { "English", "Chinese", "Portuguese", "French", "Spanish", "German", "Finnish", "Italian" };
	/// <summary>
	/// Index 0 is the skill-diploma theme, 1 the plain award theme and 2 the share-to-unlock theme.
	/// </summary>
	public GameObject[] diplomaThemes;

	private string awardText = string.Empty;
	private string awardMessage = string.Empty;
	private string awardSkill = string.Empty;
	private int awardStarCount = 3;
	private bool returnToPreviousMenu = true;
	private GameObject activeTheme;
	private bool returnToMapMenu;
	private bool shareSkillDiploma;
	private bool shareToUnlock;
	private bool shareWithFacebook;
	/// <summary>
	/// Holds the composed post text so the Facebook feed callback, which runs outside the
	/// coroutine, can reach it.
	/// </summary>
	private string finalAwardMessage;

    /// <summary>
    /// Static, so it stays true across menu instances once any share has started.
    /// </summary>
    public static bool diplomaWasShared = false;
    
    /// <summary>
    /// Static, so the social event listeners are added only once per run, however often the menu is
    /// initialised.
    /// </summary>
    public static bool socialNetworksInited = false;

    /// <summary>
    /// With a non-empty p_Text the result is always true and the texts come from the arguments;
    /// otherwise the game manager fills the award fields through ref and its return value is passed
    /// on.
    /// </summary>
    public bool DecideOnAward(string p_Text = "", string p_Skill = "")
	{
		bool _result = p_Text != string.Empty ? true : GameManager.Instance.GetLastRaceDiplomaAchievement(ref awardStarCount, ref awardText,ref awardMessage, ref awardSkill);
		if (p_Text != string.Empty)
		{
			awardText = p_Text;
            awardMessage = p_Text;
			awardSkill = p_Skill;
		}
		Debug.Log("DiplomaMenu: " + awardText + ", " + awardSkill + ", FB MSG: " + awardMessage);
		// Set after the ref call, so stars stay hidden even when the game manager supplied a
		// count.
		awardStarCount = -1; // overriding
		// A non-empty skill picks theme 0, otherwise theme 1.
		activeTheme = diplomaThemes[awardSkill != string.Empty ? 0 : 1];
		returnToPreviousMenu = true;
		returnToMapMenu = false;
		shareSkillDiploma = awardSkill != string.Empty;
		shareToUnlock = false;
		return _result;
	}

	/// <summary>
	/// Sets up the share-to-unlock diploma: theme 2, no stars or skill, and closing goes back to
	/// the map by reloading the menu scene.
	/// </summary>
	public void DecideOnShareToUnlock ()
	{
		awardText = string.Format(Framework.Localizer.Localize("LABEL_DIPLOMA_TEXT_UNLOCK"), Framework.GameManager.GetNicelyFormattedGameFullTitle());
		awardMessage = string.Format(Framework.Localizer.Localize("LABEL_DIPLOMA_MSG_UNLOCK"), Framework.GameManager.GetGameFullTitle());
		awardSkill = string.Empty;
		awardStarCount = -1;
		activeTheme = diplomaThemes[2];
		returnToPreviousMenu = false;
		returnToMapMenu = true;
		shareSkillDiploma = false;
		shareToUnlock = true;
	}

	public override void Initialise()
	{
		// awardText is empty when no Decide call ran since the last close, because closing clears
		// it; a default unlock text and skill on theme 0 are used then.
		if (awardText == string.Empty)
		{
			awardText = Framework.Localizer.Localize("LABEL_DIPLOMA_TEXT_UNLOCK");
            awardMessage = Framework.Localizer.Localize("LABEL_DIPLOMA_MSG_UNLOCK");
            awardSkill = Framework.Localizer.Localize("FIRST_GRADE_SKILL_1_TITLE");
			activeTheme = diplomaThemes[0];
		}

		gameObject.FindChildRecursive("Please Wait").SetActive(false);
		gameObject.FindChildRecursive("Thank You").SetActive(false);

		GameObject _stars = gameObject.FindChildRecursive("Stars");
		List<Transform> _list = new List<Transform>();
		// Children whose names contain "Disabled" are left out, and the rest are sorted by name so
		// the i-th lit star follows name order.
		foreach (Transform t in _stars.transform)
		{
			if (!t.gameObject.name.Contains("Disabled"))
			{
				_list.Add(t);
			}
		}
		_list.Sort(delegate(Transform aa, Transform bb) { return aa.gameObject.name.CompareTo(bb.gameObject.name); });

		if (awardStarCount == -1)
		{
			_stars.SetActive(false);
		}
		else
		{
			_stars.SetActive(true);
			for (int i = 0; i < _list.Count; i++)
			{
				// With awardStarCount 2 and three stars, the first two by name are shown and the
				// third hidden.
				_list[i].gameObject.SetActive(i < awardStarCount);
			}
		}

		foreach (GameObject theme in diplomaThemes)
		{
			theme.SetActive(activeTheme == theme);
		}

		GameObject objTitle = activeTheme.FindChildRecursive("Title Texture");
		if (objTitle != null)
		{
			UITexture _title = objTitle.GetComponent<UITexture>();

			List<string> _stringsList = new List<string>();
			_stringsList.AddRange(diplomaTitleLanguages);
			string _currentLanguage = Framework.Localizer.GetCurrentLanguage();
			// Each list entry is lower-cased and compared with the current language string
			// unchanged, so "English" matches only a current language of "english".
			int _currentIndex = _stringsList.FindIndex(item => item.ToLower() == _currentLanguage);

			if (_currentIndex != -1
				&& _currentIndex < diplomaTitleTextures.Length
                && diplomaTitleTextures[_currentIndex] != null
				&& diplomaTitleTextures[_currentIndex] != _title.mainTexture)
			{
				// Keeps the widget height and derives the width from the texture ratio: a 512×128
				// texture gives 4, so a height of 60 becomes a width of 240.
				_title.aspectRatio = (float)diplomaTitleTextures[_currentIndex].width / diplomaTitleTextures[_currentIndex].height;
				_title.mainTexture = diplomaTitleTextures[_currentIndex];
				_title.SetDimensions(Mathf.RoundToInt(_title.height * _title.aspectRatio), _title.height);
				_title.SetDirty();
			}
		}

		SetLabelText("Amazing Label", "LABEL_DIPLOMA_AMAZING");
        SetLabelTextSimple("Diploma Label", awardText.ToUpper());
		SetLabelText("User Name Label", "LABEL_DIPLOMA_NAME");
		// The unlock variant shows "3" as the format argument, the normal one shows ShareReward.
		SetLabelText("Share Label", shareToUnlock ? "LABEL_DIPLOMA_SHARE_UNLOCK" : "LABEL_DIPLOMA_SHARE_DIPLOMA",
            shareToUnlock ? "3" : ShareReward.ToString());

		if (shareSkillDiploma)
		{
            SetLabelTextSimple("Skill Label", awardSkill);
		}

		// An empty profile name leaves the input blank with the placeholder shown.
		SetInputText("User Name Input", Framework.SaveDataManager.CurrentProfile.UserName, "<Your first name>");
		Debug.Log("DiplomaMenu: username = " + Framework.SaveDataManager.CurrentProfile.UserName);
		// The play button is only shown while the screenshot is taken.
		gameObject.FindChildRecursive("Play Button").SetActive(false);
        
        if (!socialNetworksInited)
        {
            socialNetworksInited = true;

            InitSocialNetworks();
        }
    }
    
    /// <summary>
    /// Registers log and reward callbacks with both social plugins, then initialises each; a
    /// successful post event from either one leads to DoRewarding.
    /// </summary>
    public void InitSocialNetworks()
    {
        SPFacebook.instance.addEventListener("facebook_inited", OnInit);
        SPFacebook.instance.addEventListener("authentication_succeeded", OnAuth);
        SPFacebook.instance.addEventListener("authentication_failed", OnAuthFailed);

        SPFacebook.instance.addEventListener("post_failed", OnPostFailed);
        SPFacebook.instance.addEventListener("post_succeeded", OnPost);

        SPFacebook.instance.Init();
        
        AndroidTwitterManager.instance.addEventListener("twitter_inited", OnInitTW);
        AndroidTwitterManager.instance.addEventListener("authentication_succeeded", OnAuthTW);
        AndroidTwitterManager.instance.addEventListener("authentication_failed", OnAuthFailedTW);

        AndroidTwitterManager.instance.addEventListener("post_succeeded", OnPostTW);
        AndroidTwitterManager.instance.addEventListener("post_failed", OnPostFailedTW);

        AndroidTwitterManager.instance.Init();
    }

    static void OnInit()
    {
        Debug.Log("DiplomaMenu: Facebook init: " + SPFacebook.instance.IsLoggedIn);
    }

    static void OnAuth()
    {
        Debug.Log("DiplomaMenu: Facebook auth: " + SPFacebook.instance.IsLoggedIn);
    }

    static void OnAuthFailed()
    {
        Debug.Log("DiplomaMenu: Facebook auth FAILED! " + SPFacebook.instance.IsLoggedIn);
    }

    static void OnPostFailed()
    {
        Debug.Log("DiplomaMenu: Facebook post failed! " + SPFacebook.instance.IsLoggedIn);
    }

    static void OnPost()
    {
        Debug.Log("DiplomaMenu: Facebook normal post!");
        
        DoRewarding();
    }
    
    static void OnInitTW()
    {
        Debug.Log("DiplomaMenu: Twitter init: " + AndroidTwitterManager.instance.IsAuthed);
    }
    
    static void OnAuthTW()
    {
        Debug.Log("DiplomaMenu: Twitter auth: " + AndroidTwitterManager.instance.IsAuthed);
    }

    static void OnAuthFailedTW()
    {
        Debug.Log("DiplomaMenu: Twitter auth FAILED! " + AndroidTwitterManager.instance.IsAuthed);
    }

    static void OnPostFailedTW()
    {
        Debug.Log("DiplomaMenu: Twitter post failed! " + AndroidTwitterManager.instance.IsAuthed);
    }

    static void OnPostTW()
    {
        Debug.Log("DiplomaMenu: Twitter normal post!");
        
        DoRewarding();
    }

    static void OnPostFailed2()
    {
        Debug.Log("DiplomaMenu: Facebook post failed!");
    }

    static void OnPostSuccses()
    {
        Debug.Log("DiplomaMenu: Facebook post succesful!");
        
        DoRewarding();
    }

    static void OnPostFailedTW2()
    {
        Debug.Log("DiplomaMenu: Twitter post failed!");
    }

    static void OnPostSuccsesTW()
    {
        Debug.Log("DiplomaMenu: Twitter post succesful!");
        
        DoRewarding();
    }

    /// <summary>
    /// Static because the event callbacks are static; it finds the menu by name and rewards only
    /// while that menu is active, choosing ShareScore for share-to-unlock and ShareApp otherwise,
    /// then saves.
    /// </summary>
    static void DoRewarding ()
    {
		GameObject objDiploma = Framework.MenuManager.FindMenuGameObject("DiplomaMenu", false);
		DiplomaMenu _diplomaMenu = objDiploma != null ? objDiploma.GetComponent<DiplomaMenu>() : null;

		Debug.Log("DiplomaMenu: Facebook post successful! " + objDiploma + ", " + _diplomaMenu + ", " + (_diplomaMenu != null && _diplomaMenu.gameObject.activeInHierarchy));

		if (objDiploma != null && _diplomaMenu != null && _diplomaMenu.gameObject.activeInHierarchy)
		{
			objDiploma.FindChildRecursive("Please Wait").SetActive(false);
			objDiploma.FindChildRecursive("Thank You").SetActive(true);
			if( _diplomaMenu.shareToUnlock )
	             GameManager.Instance.RewardPlayer(RewardID.ShareScore);
			else
				 GameManager.Instance.RewardPlayer(RewardID.ShareApp);

            Framework.SaveDataManager.SaveAll();
		}
	}

	/// <summary>
	/// Behaves exactly like the close button.
	/// </summary>
	public void OnOkButtonClicked()
	{
		OnCloseButtonClicked();
	}

	public void OnCancelButtonClicked()
	{
		gameObject.FindChildRecursive("Please Wait").SetActive(false);
	}

	/// <summary>
	/// Clears the award texts so the next Initialise falls back to defaults unless a Decide method
	/// runs first.
	/// </summary>
	public void OnCloseButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		awardText = string.Empty;
		awardMessage = string.Empty;
		gameObject.FindChildRecursive("Please Wait").SetActive(false);
		gameObject.FindChildRecursive("Thank You").SetActive(false);
		if (returnToPreviousMenu)
		{
			// Award diplomas return to the map inside the menu scene and to the end screen
			// elsewhere; unlock diplomas reload the menu scene onto the map, and the remaining
			// case reloads it onto the shop's themes window.
			if( Application.loadedLevelName == "menu" )
				Framework.MenuManager.ActivateMenu("MapMenu", false);
			else
				Framework.MenuManager.ActivateMenu("EndScreenMenu", false);
		}
		else if (returnToMapMenu)
		{
			Framework.MenuManager.StartWithMenu = "MapMenu";
			
			Framework.MenuManager.ActivateMenu("LoadingScreen", false);
			Application.LoadLevel("menu");
		}
		else
		{
			Framework.MenuManager.StartWithMenu = "ShopMenu";
			Framework.MenuManager.StartWithParams = new object[] { "ThemesWindow" };
			Framework.MenuManager.ActivateMenu("LoadingScreen", false);
			Application.LoadLevel("menu");
		}
	}

	public void OnFacebookButtonClicked()
	{
        Framework.SoundManager.Play("MenuClick");
        
        // Stores a typed name in the profile before the input is read for the post.
        EnsureUserNameIsSet();

		shareWithFacebook = true;
		// Stopping by name first means a repeat click restarts the share instead of running two at
		// once.
		StopCoroutine("ShareRoutine");
		StartCoroutine("ShareRoutine");
	}

	public void OnTwitterButtonClicked()
	{
        Framework.SoundManager.Play("MenuClick");
        
        EnsureUserNameIsSet();

		shareWithFacebook = false;
		StopCoroutine("ShareRoutine");
		StartCoroutine("ShareRoutine");
	}

	/// <summary>
	/// The close button and share panel are hidden and the play button shown for one frame so the
	/// screenshot shows that layout, then the layout is restored. The capture is written
	/// asynchronously, so the routine polls each frame until the file exists under
	/// persistentDataPath. The padded image is then posted, waiting once a second until login
	/// completes, and the temporary file is deleted at the end.
	/// </summary>
	private IEnumerator ShareRoutine()
	{
		diplomaWasShared = true;
		
		gameObject.FindChildRecursive("Please Wait").SetActive(false);
		gameObject.FindChildRecursive("Thank You").SetActive(false);

		GameObject _closeButton = gameObject.FindChildRecursive("Close Button");
		GameObject _share = gameObject.FindChildRecursive("Share Panel");
		GameObject _play = gameObject.FindChildRecursive("Play Button");
		_closeButton.SetActive(false);
		_share.SetActive(false);
		_play.SetActive(true);
		yield return new WaitForEndOfFrame();
		// A random number from 0 to 999 gives the file its name inside TempCache.
		string screenshotFile = "TempCache/screenshot_" + Random.Range(0, 1000) + ".png";
		string screenshotFileFull = Application.persistentDataPath + "/" + screenshotFile;
		Application.CaptureScreenshot(screenshotFile);
		_closeButton.SetActive(true);
		_share.SetActive(true);
		_play.SetActive(false);

		yield return new WaitForEndOfFrame();
		while (!File.Exists(screenshotFileFull))
		{
			yield return new WaitForEndOfFrame();
		}

		gameObject.FindChildRecursive("Please Wait").SetActive(true);
		yield return new WaitForEndOfFrame();
		byte[] _bytes = LoadImageWithPadding(screenshotFileFull);
		yield return new WaitForEndOfFrame();

		string _user = GetInputText("User Name Input");
		// With no name typed, only the first letter is upper-cased, e.g. "earned a diploma"
		// becomes "Earned a diploma"; otherwise the name is put in front with a space.
		string _awardMessage = _user == string.Empty ? awardMessage.Substring(0, 1).ToUpper() + awardMessage.Substring(1) :
			_user + " " + awardMessage;

        finalAwardMessage = _awardMessage;
		Debug.Log("DiplomaMenu: Posting message: " + _awardMessage);

        if (shareWithFacebook)
        {
            if (!SPFacebook.instance.IsLoggedIn)
            {
                Debug.Log("DiplomaMenu: Calling Login!");
                SPFacebook.instance.Login();
            }
            while (!SPFacebook.instance.IsLoggedIn)
            {
                Debug.Log("DiplomaMenu: Waiting for Facebook login...");
                
                yield return new UnityEngine.WaitForSeconds(1f);
            }

            // The photo is uploaded with no_story set, and the feed post that uses it is made
            // later in Step3.
            var wwwForm = new WWWForm();
            wwwForm.AddField("message", _awardMessage);
            wwwForm.AddField("no_story", "true");
            wwwForm.AddBinaryData("image", _bytes, "FacebookShare.png");
            
            FB.API("me/photos", HttpMethod.POST, ShareRoutine_Step2, wwwForm);
        }
        else
        {
            if (!AndroidTwitterManager.instance.IsAuthed)
            {
                Debug.Log("DiplomaMenu: Calling Twitter Login!");
                AndroidTwitterManager.instance.AuthenticateUser();
            }
            while (!AndroidTwitterManager.instance.IsAuthed)
            {
                Debug.Log("DiplomaMenu: Waiting for Twitter login...");
                
                yield return new UnityEngine.WaitForSeconds(1f);
            }

            // The Twitter plugin takes the image as a Base64 string.
            string _bytesString = System.Convert.ToBase64String(_bytes);
            AndroidNative.TwitterPostWithImage(_awardMessage, _bytesString);
        }
        
		yield return new WaitForEndOfFrame();
		// The image bytes are already in memory, so the file can be removed once the post has been
		// sent.
		File.Delete(screenshotFileFull);
	}

    /// <summary>
    /// After a successful upload it rewards, reads the new photo's id from the JSON reply and
    /// requests that object, handing the result to Step3.
    /// </summary>
    void ShareRoutine_Step2(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("DiplomaMenu: Facebook Image Upload FAILED: " + result.Error);
        }
        else
        {
            DoRewarding();

            Debug.Log("DiplomaMenu: Facebook Image Upload successful: " + result.Text);

            var dict = JSON.Parse(result.Text);

            string id = dict["id"];

            Debug.Log("DiplomaMenu: Posting image with link: " + id);

            FB.API(string.Empty + id, HttpMethod.GET, ShareRoutine_Step3);
        }
    }

    /// <summary>
    /// Takes the photo's "source" URL from the reply and posts a feed entry with the stored
    /// message, a link and that picture.
    /// </summary>
    void ShareRoutine_Step3(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("DiplomaMenu: Facebook Image Info Fetch FAILED: " + result.Error);
        }
        else
        {
            var dict = JSON.Parse(result.Text);

            Debug.Log("DiplomaMenu: Facebook Image Info Fetch successful: " + result.Text + ", " + dict.Count);

            string url = dict["source"].Value;

            var _params = new Dictionary<string, string>();
				_params["message"] = finalAwardMessage;
				_params["link"] = "http://www.share-site.example/";
                _params["picture"] = url;

            Debug.Log("DiplomaMenu: Posting final post with image: " + url);

            FB.API("me/feed", HttpMethod.POST, ShareRoutine_Step4, _params);
        }
    }

    /// <summary>
    /// Last step of the Facebook chain; it only logs the outcome.
    /// </summary>
    void ShareRoutine_Step4(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("DiplomaMenu: Facebook Feed Post FAILED: " + result.Error);
        }
        else
        {
            Debug.Log("DiplomaMenu: Facebook Feed Post successful: " + result.Text + ", " + JSON.Parse(result.Text).Count);
        }
    }

	/// <summary>
	/// Looks in the active theme first and falls back to the whole menu; the localized text is
	/// formatted with p_Param1, literal "\n" or "\N" sequences become line breaks, and an empty id
	/// blanks the label.
	/// </summary>
	private void SetLabelText(string p_Name, string p_Id, string p_Param1 = "")
	{
		GameObject labelObject = activeTheme.FindChildRecursive(p_Name);
        if( labelObject == null )
			labelObject = gameObject.FindChildRecursive(p_Name);
		labelObject.GetComponent<UILabel>().text = p_Id != string.Empty ? string.Format(Framework.Localizer.Localize(p_Id), p_Param1).Replace("\\n", "\n").Replace("\\N", "\n") : string.Empty;
	}

    /// <summary>
    /// Same lookup as SetLabelText, but p_Text itself is used as the format string, with no
    /// localization.
    /// </summary>
    private void SetLabelTextSimple(string p_Name, string p_Text, string p_Param1 = "")
    {
        GameObject labelObject = activeTheme.FindChildRecursive(p_Name);
        if( labelObject == null )
            labelObject = gameObject.FindChildRecursive(p_Name);
        labelObject.GetComponent<UILabel>().text = string.Format(p_Text, p_Param1).Replace("\\n", "\n").Replace("\\N", "\n");
    }

    /// <summary>
    /// The first UILabel under the input, inactive ones included, is set directly so the value or
    /// the placeholder shows at once.
    /// </summary>
    private void SetInputText(string p_Name, string p_Value, string p_Default = "")
	{
		UIInput _component = activeTheme.FindChildRecursive(p_Name).GetComponent<UIInput>();

		if (string.IsNullOrEmpty(p_Value))
		{
			_component.value = string.Empty;
			_component.defaultText = p_Default;
			_component.transform.GetComponentsInChildren<UILabel>(true)[0].text = p_Default;
		}
		else
		{
			_component.value = p_Value;
			_component.defaultText = p_Default;
			_component.transform.GetComponentsInChildren<UILabel>(true)[0].text = p_Value;
		}
	}

	private string GetInputText(string p_Name)
	{
		UIInput _component = activeTheme.FindChildRecursive(p_Name).GetComponent<UIInput>();
		return _component.value;
	}

	/// <summary>
	/// Saves the typed name only when the profile has none and the input is non-empty and has no
	/// "&lt;", which rules out placeholder text such as "&lt;Your first name&gt;".
	/// </summary>
	private void EnsureUserNameIsSet()
	{
		if (Framework.SaveDataManager.CurrentProfile.UserName == string.Empty
			&& GetInputText("User Name Input") != string.Empty
			&& !GetInputText("User Name Input").Contains("<"))
		{
			Framework.SaveDataManager.CurrentProfile.UserName = GetInputText("User Name Input");
            
            Framework.SaveDataManager.SaveAll();
            
			Debug.Log("DiplomaMenu: saving username: " + Framework.SaveDataManager.CurrentProfile.UserName);			
		}
	}

	/// <summary>
	/// Widens the image to 1.91 times its height and keeps its height, filling the uncopied columns
	/// with white, then returns PNG bytes. For an 800×600 image the width becomes 1146, _newHeight
	/// 799, _paddingWidth 173 and _paddingHeight 174. A column is copied only if it passes both the
	/// width and the height padding tests, so columns 174 to 972 come from the source. Both
	/// textures are destroyed before returning.
	/// </summary>
	private static byte[] LoadImageWithPadding (string screenshotFileFull) {
		Texture2D _texture = ES2.LoadImage (screenshotFileFull);
				
		int _newWidth = (int)Mathf.Floor (_texture.height * 1.91f);
		int _newHeight = (int)Mathf.Floor (_texture.height * 1.333f);
		
		int _paddingWidth = _newWidth / 2 - _texture.width / 2;
		int _paddingHeight = _newWidth / 2 - _newHeight / 2;
		
		Color[] _pixels = new Color[_newWidth * _texture.height];
		Color[] _originalPixels = _texture.GetPixels ();

		for (int j = 0; j < _texture.height; j++) 
		{
			for (int i = 0; i < _newWidth; i++)
			{
				if (i >= _paddingWidth 
					&& i - _paddingWidth < _texture.width
					&& i >= _paddingHeight 
					&& i - _paddingHeight < _newHeight)
				{
					_pixels[i + j * _newWidth] = _originalPixels[i - _paddingWidth + j * _texture.width];
				}
				else 
				{
					_pixels[i + j * _newWidth] = Color.white;
				}				
			}
		}

		Texture2D _result = new Texture2D(_newWidth, _texture.height, _texture.format, false);
		_result.SetPixels (_pixels);
		_result.Apply (false);
		byte[] _png = _result.EncodeToPNG ();

		Object.DestroyImmediate (_texture);
		Object.DestroyImmediate (_result);

		return _png;
	}
}
