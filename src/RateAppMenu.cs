/*
 * Rate-the-app dialog with two paths. Yes runs a parental gate and then opens the store page; No
 * shows a comment window whose text is sent on submit. Closing or going back from either window
 * counts as a cancel. Every path calls finish, which sends a report through callHome, and Update
 * closes the menu once that report is done and no store rating is running.
 */
using System.Collections;
using UnityEngine;

public class RateAppMenu: IMenu
{
	public GameObject starRateWindow;

	public GameObject commentWindow;

	public GameObject submitButton;

	public GameObject pleaseWaitElement;

	public UILabel commentLabel;

	public UILabel headerlabel;

	public UILabel headerlabel2;

	public UILabel secondarylabel;

	public UILabel commentCancelButton;

	public UILabel yesButtonLabel;

	public UILabel noButtonLabel;

	public UILabel submitButtonLabel;

	private bool commentCancel;

	private bool starsCancel;

	private string releaseID;

	private bool ratingDone;

	private bool doingStoreRating;

	public string homeUrl = string.Empty;

	/// <summary>
	/// Only loglevel[0] is read; when it is not 1, the report carries just game, build and
	/// platform.
	/// </summary>
	public int[] loglevel = new int[] {1, 1, 0, 0, 0};

	private string comment = string.Empty;

	private string commentUnfinished = string.Empty;

	/// <summary>
	/// 1 while the star window shows and 2 after switching to comments; it decides the cancel type,
	/// the stars value and how the dialog closes.
	/// </summary>
	private int section = 1;

	private void Awake()
	{
		FrameworkSelector.InitFramework(FrameworkType.FrameworkBMR2, false);
		Framework.MenuManager.ActivateMenu("RateAppMenu", false);
	}

	private void Update()
	{
		// Checked every frame, so the menu stays up until callHome has finished and the store
		// coroutine has cleared doingStoreRating.
		if (ratingDone && !doingStoreRating)
		{
			Debug.Log("ooldan");
			Framework.MenuManager.DeactivateMenu("RateAppMenu");
			Framework.MenuManager.ActivateLastMenu(false);
		}
	}

	public override void Initialise()
	{
		starRateWindow.gameObject.SetActive(true);
		commentWindow.gameObject.SetActive(false);
		pleaseWaitElement.SetActive(false);
		releaseID = GameManager.Instance.GetReleaseID();
		headerlabel.text = Framework.Localizer.Localize("TITLE_RATE_APP");
		headerlabel2.text = Framework.Localizer.Localize("TITLE_RATE_APP_COMMENT");
		secondarylabel.text = Framework.Localizer.Localize("LABEL_RATE_APP");
		commentCancelButton.text = Framework.Localizer.Localize("BUTTON_LATER");
		yesButtonLabel.text = Framework.Localizer.Localize("YES");
		noButtonLabel.text = Framework.Localizer.Localize("NO");
		submitButtonLabel.text = Framework.Localizer.Localize("BUTTON_RATE_NOW_COMMENT");
	}

	private void openRating()
	{
		starRateWindow.gameObject.SetActive(false);
		StartCoroutine(OpenRatingWithParentalGate());
		// StartCoroutine runs the gate coroutine up to its first yield before returning, so
		// doingStoreRating is already true and Update cannot close the menu during the gate.
		finish();
	}

	private void openComment()
	{
		starRateWindow.gameObject.SetActive(false);
		commentWindow.gameObject.SetActive(true);
		section = 2;
	}

	public void OnYesButtonClicked()
	{
		openRating();
	}

	public void OnNoButtonClicked()
	{
		openComment();
	}

	public void OnSubmitButtonClicked()
	{
		comment = commentLabel.text;
		commentUnfinished = string.Empty;
		finish();
	}

	private void onCommentChange()
	{
		// Keeps the latest draft so that a cancel from the comment window still reports it.
		commentUnfinished = commentLabel.text;
	}

	private void Escape()
	{
		if (section == 1)
		{
			starsCancel = true;
		}
		else
		{
			commentCancel = true;
		}
		finish();
		// Raised on every close or back press, from either window.
		Framework.SaveDataManager.GlobalData.numberOfRateCancels++;
	}

	public void OnCloseButtonClicked()
	{
		Escape();
	}

	public override void OnBackButtonClicked()
	{
		Escape();
	}

	private void closeAppRating()
	{
		if (section == 2)
		{
			submitButton.SetActive(false);
			pleaseWaitElement.SetActive(true);
		}
		else
		{
			starRateWindow.gameObject.SetActive(false);
			commentWindow.gameObject.SetActive(false);
		}
	}

	private IEnumerator callHome()
	{
		// Builds a query string like "?game=X&build=Y&platform=Z&stars=1&"; spaces become %20 at
		// the end, newlines in comments too, and comments are escaped.
		string getParams = "?";
		getParams = getParams + "game=" + Framework.GameManager.GetReleaseID() + "&";
		getParams = getParams + "build=" + GA.SettingsGA.Build + "&";
		getParams = getParams + "platform=" + Application.platform + "&";
		if (loglevel[0] == 1 && !starsCancel)
		{
			// Stars is 1 from the star window and 0 from the comment window. For example, pressing
			// No and then submitting "a b" gives
			// ?game=R&build=B&platform=P&stars=0&comment=a%20b&.
			getParams = getParams + "stars=" + ((section != 2) ? "1" : "0") + "&";
		}
		if (loglevel[0] == 1 && comment != string.Empty)
		{
			getParams = getParams + "comment=" + System.Uri.EscapeDataString(comment.Replace("\n", " ")) + "&";
		}
		if (loglevel[0] == 1 && commentUnfinished != string.Empty)
		{
			getParams = getParams + "commentunfinished=" + System.Uri.EscapeDataString(commentUnfinished.Replace("\n", " ")) + "&";
		}
		if (loglevel[0] == 1 && commentCancel)
		{
			getParams = getParams + "commentcancel=" + commentCancel.ToString() + "&";
		}
		if (loglevel[0] == 1 && starsCancel)
		{
			getParams = getParams + "starscancel=" + starsCancel.ToString();
		}
		string finalUrl = (homeUrl + getParams).Replace(" ", "%20");
		WWW www = new WWW(finalUrl);
		yield return www;
		ratingDone = true;
	}

	private IEnumerator OpenRatingWithParentalGate()
	{
		doingStoreRating = true;
		WWW www = null;
		// The cross promo download starts before the gate so that it runs while the parent
		// answers. It is skipped when offline or when data is already cached.
		if (GameManager.Instance.UserHasInternet && !ES2.Exists("CrossPromoData"))
		{
			www = new WWW(BuildInfo.CrossPromoDataURL);
		}
		
		IEnumerator routine = MenuManager.Instance.ShowParentalGateRoutine();
		// Steps the gate routine by hand, passing each yielded value up so that Unity waits on it
		// inside this coroutine.
		while (routine.MoveNext())
		{
			yield return routine.Current;
		}
		
		if (MenuManager.Instance.IsParentResult)
		{
			Debug.Log("IsParentResult");
			
			Framework.SaveDataManager.GlobalData.HasRated = true;
			starRateWindow.gameObject.SetActive(false);

			if (www != null)
			{
				yield return new WaitForSeconds(2f);
				// Waits at least two seconds and then for the download. The response is cached
				// only if it has no error, has text and parses to a non-empty JSON node.
				yield return www;
				if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
				{
					Debug.LogError("There was error getting cross promo data from server: " + www.error);
				}
				else
				{
					var data = SimpleJSON.JSON.Parse(www.text);
					if (data.Count == 0)
					{
						Debug.LogError("There was error getting cross promo data from server.");
					}
					else
					{
						Debug.Log("Fetched CrossPromoData from server!");
						ES2.Save(www.text, "CrossPromoData");
					}
				}
			}
			
			// Uses cached data whether it was fetched just now or earlier; with no cache, nothing
			// is opened.
			if (ES2.Exists("CrossPromoData"))
			{
				string correctRateURL = ParseStoreURL(ES2.Load<string>("CrossPromoData"));
				Debug.Log("Opening URL " + correctRateURL);
				EngineExtensions.OpenURL(correctRateURL);
			}
		}
		else
		{
			Debug.Log("IsNOTParentResult");
			starRateWindow.gameObject.SetActive(true);
		}
		// Cleared on both outcomes, which lets Update close the menu.
		doingStoreRating = false;
	}
	
	private string ParseStoreURL(string JSONData)
	{
		string storeURL = "http://www.briverio.fi/products.php";
		var data = SimpleJSON.JSON.Parse(JSONData);
		string urlResult = string.Empty;
		// Every entry is checked, so if several share the release ID, the last one with a
		// non-empty androidURL wins. With no match, the built-in fallback URL is returned.
		for (int i = 0; i < data.Count; i++)
		{
			if (releaseID == data[i]["id"].Value)
			{
				urlResult = data[i]["androidURL"].Value;
				if (!string.IsNullOrEmpty(urlResult))
				{
					storeURL = urlResult;
				}
			}
		}
		return storeURL;
	}

	private void finish()
	{
		StartCoroutine(callHome());
		closeAppRating();
	}
}
