/*
 * Shows a cross-promotion screen with a row of game icons and one large picture of the selected
 * game. The data is JSON stored under "CrossPromoData" in ES2 and refreshed from the server by
 * GameManager. Initialise resets the animated hand hint and starts DownloadAndPopulateUI, which
 * waits for the data and builds the six-field entries in gameList. It then makes one icon per
 * entry in gameIcons, in the same order, and fills icons and the selected picture from the
 * "TempCache/" store or through the download coroutines. Textures this class creates carry a
 * "LOADED_" name prefix, which is what LoadTexture, ClearCrossPromoGrid and OnBackButtonClicked
 * check before destroying one.
 */
using GA;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class AdvertMenu : IMenu
{
    public UILabel		loadingLabel;
    public UILabel      downloadLabel;
    public UILabel      clickToViewLabel;
    public UISprite		handSprite;
    public UISprite		handSpriteEnd;
    public UIGrid       iconGrid;
    public GameObject   iconPrefab;
    public UITexture    imageTexture;
    public GameObject   imageObject;
    public GameObject   backButton;

    /// <summary>
    /// Each entry holds, in order, the icon ID, icon URL, order ID, image ID, image URL and store
    /// URL, and the rest of the class reads them only by these indexes 0 to 5.
    /// </summary>
    List<string[]>      gameList = new List<string[]>();
    /// <summary>
    /// Filled in the order of the sorted gameList, so an icon's index here is its entry's index
    /// there; selection and the store link rely on this.
    /// </summary>
    List<GameObject>	gameIcons = new List<GameObject>();

    /// <summary>
    /// Null until the first Initialise records the hand's resting position; later openings reuse it
    /// because the tween leaves the sprite wherever it stopped.
    /// </summary>
    Vector3?			handStartPosition;

    /// <summary>
    /// Static, so it survives between openings: each population advances it by one with
    /// wrap-around, so repeated visits feature a different game.
    /// </summary>
    public static int	gameSelected = -1;

    /// <summary>
    /// Frame countdown: when Update brings it from 1 to 0 the icons tween to their new layout; zero
    /// means nothing is pending.
    /// </summary>
    int                 RePositionIconsAfter;

    /// custom code for initializing a iMenu object
    public override void Initialise()
    {
        if (handStartPosition == null)
        {
			handStartPosition = handSprite.transform.localPosition; 
        }

		loadingLabel.text = Framework.Localizer.Localize("LABEL_GETTING_FROM_SERVER");
        downloadLabel.text = Framework.Localizer.Localize("LABEL_DOWNLOAD");

        imageObject.SetActive(false);
        NGUITools.SetActive(handSprite.gameObject, true);
        NGUITools.SetActive(clickToViewLabel.gameObject, true);

        clickToViewLabel.text = Framework.Localizer.Localize("LABEL_CLICK_TO_VIEW").Replace("\\n", "\n");

        // EventDelegate.Set replaces any earlier handler, so reopening the menu does not stack
        // extra OnHandTweenOver calls.
        EventDelegate.Set(handSprite.GetComponent<TweenPosition>().onFinished, OnHandTweenOver);
        handSprite.GetComponent<TweenPosition>().from = handStartPosition.Value;
		handSprite.GetComponent<TweenPosition>().to = handSpriteEnd.transform.localPosition;
		// Rewinding makes every opening start the hint from the resting position; the end marker
		// is then hidden because it only supplies the target position.
		handSprite.GetComponent<TweenPosition>().ResetToBeginning();
		handSprite.GetComponent<TweenPosition>().PlayForward();
		handSpriteEnd.gameObject.SetActive(false);

        ClearCrossPromoGrid(iconGrid.gameObject);

        // With an empty menu stack MainMenu is pushed, so closing or going back has a menu to
        // return to.
        if (Framework.MenuManager.PeekLastActiveMenu == null)
        {
            Framework.MenuManager.PushToMenuStack("MainMenu");
        }

        // The failure text appears straight away only with neither a connection nor any cached
        // images; otherwise cached data may still fill the screen.
        if (!GameManager.Instance.UserHasInternet && !GameManager.Instance.AreCrossPromoImagesDownloaded())
        {
            ShowFailedText();
        }
        else
        {
            GameManager.Instance.GetCrossPromoFromServer();
            GameManager.Instance.StopGettingCrossPromoImages();

            // The by-name overloads are used because StopCoroutine(string) only stops coroutines
            // started by name, which keeps a single population run alive.
            StopCoroutine("DownloadAndPopulateUI");
            StartCoroutine("DownloadAndPopulateUI");
        }

    }

    void Update()
    {
        if (RePositionIconsAfter > 0)
        {
            RePositionIconsAfter--;
            if (RePositionIconsAfter == 0)
            {
                PositionIcons(false);
            }
        }
    }

    void ShowFailedText()
    {
		loadingLabel.text = Framework.Localizer.Localize("LABEL_NO_INTERNET").Replace("\\n", "\n");
		NGUITools.SetActive(handSprite.gameObject, false);
        NGUITools.SetActive(clickToViewLabel.gameObject, false);
		NGUITools.SetActive(imageObject.gameObject, false);
    }

	IEnumerator DownloadAndPopulateUI()
	{
        ClearCrossPromoGrid(iconGrid.gameObject);

        // Everything up to and including the last slash of the data URL; relative image paths are
        // joined to it, and GetImageUrl on an empty path returns exactly this string.
        string _baseUrl = BuildInfo.CrossPromoDataURL.Substring(0, BuildInfo.CrossPromoDataURL.LastIndexOf('/') + 1);

        Debug.Log("AdvertMenu: base url: " + _baseUrl + ", " + GameManager.Instance.CrossPromoDataLoadingFromServer);

        string _json = null;
        if (ES2.Exists("CrossPromoData"))
        {
            _json = ES2.Load<string>("CrossPromoData");
        }

        // Polls every 0.2 s. Without a cached copy it waits until the server load ends; with one
        // it stops after the second poll, when _waited is 0.4 and so above 0.3.
        float _waited = 0;
        while (true) 
        {
            _waited += 0.2f;
            yield return new WaitForSeconds(0.2f);

            if (!GameManager.Instance.CrossPromoDataLoadingFromServer)
            {
                Debug.Log("AdvertMenu: Loading json completed.");
                break;
            }

            if (_json != null && _waited > 0.3f)
            {
                Debug.LogWarning ("AdvertMenu: Loading json takes too long. Using previous version.");
                break;
            }
        }

		// Checked and read again after the wait because the server load may have written a newer
		// copy, or the first one.
		if (!ES2.Exists("CrossPromoData"))
		{
			ShowFailedText();

			Debug.Log("AdverMenu: CrossPromoData is still missing!");
            yield break;
		}

        _json = ES2.Load<string>("CrossPromoData");
        JSONNode _data = JSONNode.Parse(_json);

        gameList.Clear();
        gameIcons.Clear();

        for (int i = 0; i < _data.Count; ++i)
        {
            // The running game's own entry is left out of the list.
            if (Framework.GameManager.GetGameID() != _data[i]["id"].Value)
            {
                string _storeUrl = GetURL(_data[i]);
                if (string.IsNullOrEmpty(_storeUrl))
                {
                    Debug.LogWarning ("Game has empty url: " + _data[i]["id"].Value);
                    continue;
                }

                string _iconUrl = GetImageUrl(_data[i]["icon"].Value);
                string _imageUrl = GetImageUrl(_data[i]["imageJpg"].Value);
                string _orderID = _data[i]["orderID"].Value;

                // A URL equal to the bare base means the icon or image field was empty; this ends
                // the whole run with nothing shown.
                if (_iconUrl == _baseUrl || _imageUrl == _baseUrl)
                {
                    Debug.LogError("AdvertMenu: failed to find url: " + _iconUrl + ", " + _imageUrl + ", " + (string)_data[i]["id"]);
                    yield break;
                }

                if (!_imageUrl.StartsWith("http"))
                {
                    _imageUrl = _baseUrl + _imageUrl;
                }

                // Without an order ID the game ID becomes the sort key.
                if (string.IsNullOrEmpty (_orderID))
                {
                    _orderID = _data[i]["id"].Value;
                }

                string _iconID = GetIDFromUrl(_iconUrl);
                string _imageID = GetIDFromUrl(_imageUrl);

                gameList.Add(new string[] { _iconID, _iconUrl, _orderID, _imageID, _imageUrl, _storeUrl });
            }
        }

        if (gameList.Count == 0)
        {
			ShowFailedText();

			Debug.Log("AdverMenu: Failed to get json! " + _json.Length + ", " + _data.Count);
            yield break;
        }

        // display icons sorted by order id
        gameList.Sort((aa, bb) => { return aa[2].CompareTo(bb[2]); });

        // From the initial -1 the first visit picks 0; with three games later visits pick 1, 2,
        // then 0 again. The picture object's name records which image ID is wanted, and the
        // download coroutines compare against it.
        gameSelected = (gameSelected+1) % gameList.Count;
        imageTexture.gameObject.name = gameList[gameSelected][3];

        foreach (string[] iconData in gameList)
        {
            GameObject _icon = NGUITools.AddChild(iconGrid.gameObject, iconPrefab);
            gameIcons.Add(_icon);

            _icon.name = iconData[0];
            _icon.GetComponent<UIButtonMessage> ().target = gameObject;

            // Each icon starts with its texture hidden and its selection background (the first
            // UISprite, inactive ones included) off; a cached icon shows at once and hides the
            // loading text.
            _icon.GetComponentInChildren<UITexture>().enabled = false;
            _icon.GetComponentsInChildren<UISprite>(true)[0].gameObject.SetActive(false);
            _icon.transform.localPosition = Vector3.zero;

            if (ES2.Exists("TempCache/" + iconData[0]))
            {
                LoadTexture(_icon.GetComponentInChildren<UITexture>(), iconData[0]);
                _icon.GetComponentInChildren<UITexture>().enabled = true;

                loadingLabel.gameObject.SetActive(false);
            }
        }


        // have the grid position the icons
        PositionIcons(true);
        // The scroll view is reset to the new content, then the grid is disabled so the positions
        // set by PositionIcons stand.
        iconGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        iconGrid.enabled = false;

        // get icon textures from server
        foreach (string[] iconData in gameList)
        {
            // Only icons missing from the cache are fetched, each in its own coroutine.
            if (!ES2.Exists("TempCache/" + iconData[0]))
            {
                StartCoroutine(DownloadIconAndSet(iconData[0], iconData[1]));
            }
        }

        // get image texture from server
        if (!ES2.Exists("TempCache/" + gameList[gameSelected][3]))
        {
            imageObject.SetActive(false);
            loadingLabel.gameObject.SetActive(true);
            loadingLabel.text = Framework.Localizer.Localize("LABEL_GETTING_FROM_SERVER");
 
            // Background image fetching pauses while the shown picture downloads and
            // DownloadImageAndSet resumes it for that picture. ID and URL travel as one array
            // because the by-name StartCoroutine passes a single argument.
            GameManager.Instance.StopGettingCrossPromoImages();
            StopCoroutine("DownloadImageAndSet");
            StartCoroutine("DownloadImageAndSet", new string[] { gameList[gameSelected][3], gameList[gameSelected][4] });
        }
        else
        {
            LoadTexture(imageTexture, gameList[gameSelected][3]);
            imageTexture.enabled = true;
            imageObject.SetActive(true);
            loadingLabel.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// With a data URL of "a/b/data.json", "icon.png" becomes "a/b/icon.png"; a value starting with
    /// "http" is returned unchanged.
    /// </summary>
    public static string GetImageUrl(string p_iconUrl)
    {
        string _baseUrl = BuildInfo.CrossPromoDataURL.Substring(0, BuildInfo.CrossPromoDataURL.LastIndexOf('/') + 1);

        string _imageOrFull = p_iconUrl;
        if (!_imageOrFull.StartsWith("http"))
        {
            _imageOrFull = _baseUrl + _imageOrFull;
        }
        return _imageOrFull;
    }

    /// <summary>
    /// Caches the picture under "TempCache/" plus its ID, but shows it only if the picture object's
    /// name still equals that ID, so a reply for a game no longer selected is cached without being
    /// displayed.
    /// </summary>
    IEnumerator DownloadImageAndSet(string[] p_data)
    {
        string p_ID = p_data[0];
        string p_Url = p_data[1];

        Debug.Log ("AdvertMenu: getting image: " + p_ID + ", " + p_Url);

        WWW _imageWww = new WWW(p_Url);

        yield return _imageWww;

        // On an error nothing is cached, and the selected picture's loading text gives way to the
        // failure text.
        if (!string.IsNullOrEmpty(_imageWww.error))
        {
            Debug.Log("AdvertMenu: There was error getting cross promo icon data from server: " + _imageWww.error);
            if (imageTexture.gameObject.name == p_ID)
            {
                loadingLabel.text = Framework.Localizer.Localize("LABEL_NO_INTERNET").Replace("\\n", "\n");
                GameManager.Instance.StartGettingCrossPromoImages();
            }
            yield break;
        }

        // Named as LoadTexture names its copies, so it is destroyed once replaced or left.
        Texture2D _texture = _imageWww.texture;
        if (_texture)
        {
            _texture.name = "LOADED_" + p_ID;

            ES2.Save(_texture, "TempCache/" + p_ID);
            Debug.Log("AdvertMenu: got image: " + p_ID);

            if (imageTexture.gameObject.name == p_ID)
            {
                imageTexture.mainTexture = _texture;
                imageTexture.enabled = true;
                imageObject.SetActive(true);
                loadingLabel.gameObject.SetActive(false);

                // Background fetching, paused before this download, resumes once the shown image
                // arrives or fails.
                GameManager.Instance.StartGettingCrossPromoImages();
            }
        }
	}

    /// <summary>
    /// Caches one icon, then gives the same texture to every icon named with this ID; errors are
    /// only logged, leaving that icon blank.
    /// </summary>
    IEnumerator DownloadIconAndSet(string p_ID, string p_Url)
    {
        Debug.Log ("AdvertMenu: getting image: " + p_ID + ", " + p_Url);

        WWW _iconWww = new WWW(p_Url);

        yield return _iconWww;

        if (!string.IsNullOrEmpty(_iconWww.error))
        {
            Debug.Log("AdvertMenu: There was error getting cross promo icon data from server: " + _iconWww.error);
            yield break;
        }

        Texture2D _texture = _iconWww.texture;
        if (_texture)
        {
            _texture.name = "LOADED_" + p_ID;

            ES2.Save(_texture, "TempCache/" + p_ID);
			
			foreach (GameObject _icon in gameIcons)
			{
				if (_icon.name == p_ID)
				{
					_icon.GetComponentInChildren<UITexture>().mainTexture = _texture;
					_icon.GetComponentInChildren<UITexture>().enabled = true;
				}
			}
        }
    }

    /// <summary>
    /// Returns the text between the last slash and the last dot, for example "icon" from
    /// "a/b/icon.png". A dot must follow the last slash, or the length is negative and Substring
    /// throws.
    /// </summary>
    public static string GetIDFromUrl(string p_Url)
    {
        int _startPosition = p_Url.LastIndexOf('/') + 1;
        int _endPosition = p_Url.LastIndexOf('.');

        return p_Url.Substring(_startPosition, _endPosition - _startPosition);
    }

    void OnNextButtonClick()
    {
    }
	
    /// <summary>
    /// Runs at each end of the hand tween in either direction: ending nearer from means the return
    /// leg finished, so it plays forward again; ending nearer to starts the pause and return, so
    /// the hint loops.
    /// </summary>
    public void OnHandTweenOver()
    {
		TweenPosition _tween = handSprite.GetComponent<TweenPosition>();
		EventDelegate.Set(_tween.onFinished, OnHandTweenOver);
		if ((_tween.value - (_tween.from) ).magnitude < (_tween.value - (_tween.to) ).magnitude )
		{
			_tween.PlayForward();
		}
		else
		{
			StartCoroutine(ChangeSpriteAndTweenBack());
		}
    }

    IEnumerator ChangeSpriteAndTweenBack()
    {
        TweenPosition _tween = handSprite.GetComponent<TweenPosition>();
        UISprite _hand = handSprite.GetComponent<UISprite>();
        // Drops the last three characters, so a name like "x_01" gives "x"; sprite names must end
        // in a three-character suffix for the frame swap to work.
        string _prefix = _hand.spriteName.Substring(0, _hand.spriteName.Length-3);

        _hand.spriteName = _prefix + "_02";

        // The alternate frame holds for 1.5 seconds before the hand slides back.
        yield return new WaitForSeconds(1.5f);
        _hand.spriteName = _prefix + "_01";

        _tween.PlayReverse();
    }

    void OnCloseButtonClick()
    {
        GA.API.Design.NewEvent("CrossPromotion:Close");

        Framework.SoundManager.Play("MenuBack");
        Framework.MenuManager.ActivateLastMenu(false);
    }

    void OnDownloadButtonClick(GameObject sender)
    {
        GA.API.Design.NewEvent("CrossPromotion:Download");

        Framework.SoundManager.Play("MenuClick");
        StartCoroutine(DownloadWithParentalGate(sender));
    }

    /// <summary>
    /// Besides returning to the previous menu, this clears the icons and detaches the large
    /// picture, destroying it only when it carries the "LOADED_" prefix.
    /// </summary>
    public override void OnBackButtonClicked()
    {
        GA.API.Design.NewEvent("CrossPromotion:BackButton");

        Framework.SoundManager.Play("MenuBack");
        Framework.MenuManager.ActivateLastMenu(false);

        ClearCrossPromoGrid(iconGrid.gameObject);

        Texture _prevTexture = imageTexture.mainTexture;
        string _prevTextureName = _prevTexture != null && _prevTexture.name != null ? _prevTexture.name : string.Empty;
        imageTexture.mainTexture = null;
        imageTexture.enabled = false;

        if (_prevTexture != null && _prevTextureName.StartsWith("LOADED_"))
        {
            DestroyImmediate(_prevTexture);
            Debug.Log("Destroying previous texture... " + _prevTextureName);
        }
    }

    /// <summary>
    /// An unknown sender gives -1 and is ignored. The new choice loads from cache or starts a fresh
    /// download that cancels any pending one for an earlier choice.
    /// </summary>
    void OnGameSelectedClick(GameObject sender)
    {
        int _selectedIndex = gameIcons.IndexOf(sender);
        if (_selectedIndex != -1)
        {
            gameSelected = _selectedIndex;

            imageTexture.gameObject.name = gameList[gameSelected][3];

            if (ES2.Exists("TempCache/" + gameList[gameSelected][3]))
            {
				LoadTexture(imageTexture, gameList[gameSelected][3]);
				imageTexture.enabled = true;
				imageObject.SetActive(true);
				loadingLabel.gameObject.SetActive(false);
			}
			else
			{
                Debug.Log ("AdvertMenu: getting selected image: " + gameList[gameSelected][3]);

				imageObject.SetActive(false);
				loadingLabel.gameObject.SetActive(true);			
				loadingLabel.text = Framework.Localizer.Localize("LABEL_GETTING_FROM_SERVER");

                GameManager.Instance.StopGettingCrossPromoImages();
                StopCoroutine("DownloadImageAndSet");
				StartCoroutine("DownloadImageAndSet", new string[] { gameList[gameSelected][3], gameList[gameSelected][4] });
			}

            // The layout tween starts four Update frames later.
            RePositionIconsAfter = 4;
		}
    }

    /// <summary>
    /// Lays icons left to right, the selected one at full size and the rest at 0.8, each centred in
    /// a cell scaled to its size. With cellWidth 100 and the second of three selected, x is 40, 130
    /// and 220, advancing by 80, 100, 80. force places them at once; otherwise scale and position
    /// tween from their current values.
    /// </summary>
    void PositionIcons(bool force)
    {
        float _x = 0;

        int _posIndex = -1;

        foreach (var _icon in gameIcons)
        {
            _posIndex++;

            bool _isSelected = _posIndex == gameSelected;

            float _scale = _isSelected ? 1.0f : 0.8f;

            // The selection background fades in again each time its icon becomes selected.
            UISprite _bg = _icon.GetComponentsInChildren<UISprite>(true)[0];
            _bg.gameObject.SetActive(_isSelected);

            if (_isSelected)
            {
                _bg.GetComponent<TweenAlpha>().ResetToBeginning();
                _bg.GetComponent<TweenAlpha>().PlayForward();
            }

            if (force)
            {
                _icon.transform.localScale = new Vector3(_scale, _scale, _scale);
                _icon.transform.localPosition = new Vector3(_x + _scale * iconGrid.cellWidth / 2.0f, 0.0f, 0.0f);
            }
            else
            {
                _icon.GetComponent<TweenScale>().from = _icon.transform.localScale;
                _icon.GetComponent<TweenScale>().to = new Vector3(_scale, _scale, _scale);
                _icon.GetComponent<TweenScale>().ResetToBeginning();
                _icon.GetComponent<TweenScale>().PlayForward();

                _icon.GetComponent<TweenPosition>().from = _icon.transform.localPosition;
                _icon.GetComponent<TweenPosition>().to = new Vector3(_x + _scale * iconGrid.cellWidth / 2.0f, 0.0f, 0.0f);
                _icon.GetComponent<TweenPosition>().ResetToBeginning();
                _icon.GetComponent<TweenPosition>().PlayForward();
            }

            _x += iconGrid.cellWidth * _scale;
        }
    }

    /// <summary>
    /// Steps the parental gate routine by hand, yielding each of its values so this coroutine waits
    /// as long as the gate does. Only a parent result opens the selected game's store URL, after
    /// telling both managers the app is pausing, and then leaves the menu.
    /// </summary>
    IEnumerator DownloadWithParentalGate(GameObject sender)
    {
        IEnumerator _pg = MenuManager.Instance.ShowParentalGateRoutine();
        while (_pg.MoveNext())
        {
            yield return _pg.Current;
        }

        if (MenuManager.Instance.IsParentResult)
        {
            string _storeUrl = gameList[gameSelected][5];
			Debug.Log ("AdvertMenu: openning " + _storeUrl);
			GameManager.Instance.OnApplicationPause(true);
			SaveDataManager.Instance.OnApplicationPause(true);

			EngineExtensions.OpenURL(_storeUrl);
			Framework.MenuManager.ActivateLastMenu(false);
		}
	}

    /// <summary>
    /// An empty value here makes DownloadAndPopulateUI skip the entry.
    /// </summary>
    string GetURL(JSONNode JSONData)
    {
        return JSONData["androidURL"].Value;
    }

    /// <summary>
    /// Children are collected first and destroyed afterwards so the transform is not changed while
    /// being enumerated; icon textures named "LOADED_" are destroyed at once with them.
    /// </summary>
    void ClearCrossPromoGrid(GameObject grid)
    {
        List <Transform> _toBeDestroyed = new List<Transform>();
        foreach (Transform child in grid.transform)
        {
            _toBeDestroyed.Add(child);

            UITexture _texture = child.GetComponentInChildren<UITexture>();
            if (_texture != null)
            {
                string _prevTextureName = _texture.mainTexture != null && _texture.mainTexture.name != null ? _texture.mainTexture.name : string.Empty;
                if (_prevTextureName.StartsWith("LOADED_"))
                {
                    DestroyImmediate(_texture.mainTexture);
                }
            }
        }
        foreach (Transform child in _toBeDestroyed)
        {
            NGUITools.Destroy(child.gameObject);
        }
    }


    /// <summary>
    /// Loads the cached texture, copies its pixels into a new texture without mipmaps named
    /// "LOADED_" plus the ID, destroys the loaded one and assigns the copy. The previous texture is
    /// destroyed afterwards only if it has the prefix. The ID must already be cached.
    /// </summary>
    static void LoadTexture(UITexture target, string id)
    {
        Texture _prevTexture = target.mainTexture;
        string _prevTextureName = _prevTexture != null && _prevTexture.name != null ? _prevTexture.name : string.Empty;
        Texture2D _texture = ES2.Load<Texture2D>("TempCache/" + id);

        Texture2D _localCopy = new Texture2D(_texture.width, _texture.height, _texture.format, false);
        _localCopy.name = "LOADED_" + id;
        _localCopy.SetPixels(_texture.GetPixels());
        _localCopy.Apply(false);//mipmaps: false 

        DestroyImmediate(_texture);
        target.mainTexture = _localCopy;

        if (_prevTexture != null && _prevTextureName.StartsWith("LOADED_"))
        {
            DestroyImmediate(_prevTexture);
        } 
    }
    
}
