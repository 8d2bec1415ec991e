/*
 * Steps through a comic story in which each texture under the ComicPics resource folder is one
 * page. Each page is paired with a localized caption keyed LABEL_STORY_0 plus the one-based page
 * number. Next and previous move the shared page index and show the previous button only past the
 * first page. Stepping past the last page, or closing, opens the main menu.
 */
using UnityEngine;
using System;

public class BMR2_TutorialStoryMenu : TutorialStoryMenu {

	public GameObject previousButtonGO;

	private UnityEngine.Object[] comicTextures;
	private int imageIndex;

	public UITexture comicTexture;

	public override void  Initialise ()
	{
		base.Initialise ();
		comicTextures = UnityEngine.Resources.LoadAll("ComicPics");
		imageIndex = 0;
		// Captions hold line breaks as a literal backslash-n, which is replaced with a real
		// newline here. Index 0 gives the key LABEL_STORY_01.
		storyWindowContentLabel.text = Framework.Localizer.Localize("LABEL_STORY_0" + (imageIndex + 1)).Replace("\\n", "\n");
		comicTexture.mainTexture = (Texture2D)comicTextures[imageIndex];

		NGUITools.SetActive(previousButtonGO, false);
	}

	public void OnNextButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		imageIndex++;

		// With 4 pages, index 4 means the last page was passed, so the main menu opens instead of
		// a page being shown.
		if (imageIndex == comicTextures.Length)
		{
			Framework.MenuManager.ActivateMenu("MainMenu", false);
		}else if (imageIndex < comicTextures.Length)
		{
			storyWindowContentLabel.text = Framework.Localizer.Localize("LABEL_STORY_0" + (imageIndex + 1)).Replace("\\n", "\n");
			comicTexture.mainTexture = (Texture2D)comicTextures[imageIndex];
		}

		if (imageIndex > 0)
		{
			NGUITools.SetActive(previousButtonGO, true);
		}
		else
		{
			NGUITools.SetActive(previousButtonGO, false);
		}
	}

	public void OnPreviousButtonClicked()
	{
		Framework.SoundManager.Play("MenuClick");
		imageIndex--;
		storyWindowContentLabel.text = Framework.Localizer.Localize("LABEL_STORY_0" + (imageIndex + 1)).Replace("\\n", "\n");
		comicTexture.mainTexture = (Texture2D)comicTextures[imageIndex];

		if (imageIndex == 0)
		{
			NGUITools.SetActive(previousButtonGO, false);
		}
		else
		{
			NGUITools.SetActive(previousButtonGO, true);
		}
	}

	public void OnCloseClicked()
	{
		Framework.SoundManager.Play("MenuBack");
		Framework.MenuManager.ActivateMenu("MainMenu", false);
	}
}
