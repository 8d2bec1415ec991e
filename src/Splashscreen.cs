/*
 * Sets up a splash menu whose footnote, grade title and sale overlay are hidden first and revealed
 * later by coroutines. Text is filled in only once the framework localizer exists, and the sale
 * overlay depends on a saved marketing string.
 */
using UnityEngine;
using System.Collections;

public class Splashscreen : IMenu {

    #region IMenu implementation

    public override void Initialise ()
    {
		// Both children must exist; if either is missing, neither is hidden and the grade
		// coroutine never starts, since it looks both up again by name.
		if(transform.FindChild("FootnoteText") && transform.FindChild("GradeText"))
		{
			transform.FindChild("FootnoteText").gameObject.SetActive(false);
			transform.FindChild("GradeText").gameObject.SetActive(false);
			StartCoroutine(SetGradeText());
		}
		
		if(transform.FindChild("SaleOverlay"))
		{
			NGUITools.SetActive(transform.FindChild("SaleOverlay").gameObject, false);
			StartCoroutine(SetSaleBanner());
		}
    }

	public IEnumerator SetGradeText()
	{
		// Polls once per frame until the localizer is assigned.
		while(Framework.Localizer == null)
		{
			yield return null;
		}

		transform.FindChild("FootnoteText").gameObject.SetActive(true);
		transform.FindChild("FootnoteText").GetComponent<UILabel>().text = Framework.Localizer.Localize("LABEL_SPLASHSCREEN_FOOTNOTE");

		Transform gradeTextRoot = transform.FindChild("GradeText");
		gradeTextRoot.gameObject.SetActive(true);

		string _gameID = "BMR2_THIRDGRADE";

		// Keeps active only the child named exactly as the game ID and hides every sibling.
		foreach(Transform child in gradeTextRoot)
		{
			child.gameObject.SetActive(_gameID == child.gameObject.name);
		}

		if(gradeTextRoot.FindChild(_gameID))
		{
			// Localized strings hold line breaks as a backslash and n, which Replace turns into
			// real newlines.
			gradeTextRoot.FindChild(_gameID).GetComponent<UILabel>().text = Framework.Localizer.Localize("LABEL_SPLASHSCREEN_TITLE__" + _gameID).Replace("\\n", "\n");
		}
	}

	public IEnumerator SetSaleBanner()
	{
		Debug.Log("Splashscreen: markerting string is: " + (ES2.Exists("MarketingString") ? ES2.Load<string>("MarketingString") : "<empty>"));
		
		// The overlay shows only when the saved string exists and contains the sale token.
		bool _showSale = ES2.Exists("MarketingString") && ES2.Load<string>("MarketingString").Contains("SummerSale50");
		NGUITools.SetActive(transform.FindChild("SaleOverlay").gameObject, _showSale);
	
		yield break;
	}
    #endregion
}
