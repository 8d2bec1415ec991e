/*
 * Holds the current level theme and switches background music between a menu track and a race
 * track, chosen by the loaded scene's name. Initialise replaces an unset theme with Candyland,
 * then waits for the end of the frame before reading the saved mute flag. MuteMusic and that
 * delayed step both go through PlayMusic, which stops both tracks before starting one, so this
 * code never leaves both playing.
 */
using System.Collections;
using UnityEngine;

public enum LevelTheme
{
	/// <summary>
	/// 0 marks no theme chosen; Initialise replaces it with Candyland, the first race theme.
	/// </summary>
	UNDEFINED,
	/// <summary>
	/// The unnumbered members continue from 4, so Candyland is 5, PolarHeroes 6 and Asia 7.
	/// SetTheme receives these as raw ints.
	/// </summary>
	FARM = 1,
	OUTBACK = 2,
	TRADESHOW = 3,
	FUTURE = 4,
	Candyland,
	PolarHeroes,
	Asia
}

public class BMR2_ThemeManager : ThemeManager
{
	internal static BMR2_ThemeManager Instance;

	private bool isMusicMuted;
	private LevelTheme currentTheme;

	public override int CurrentTheme
	{
		get
		{
			return (int)currentTheme;
		}
	}

	public override string CurrentThemeString
	{
		get
		{
			return currentTheme.ToString();
		}
	}

	public override int NumVisualThemes
	{
		get
		{
			return 0;
		}
	}


	public override void Initialise()
	{
		if (CurrentTheme == (int)LevelTheme.UNDEFINED)
		{
			SetTheme((int)LevelTheme.Candyland);
		}

		StartCoroutine(DelayedInitialise());
	}

	private IEnumerator DelayedInitialise()
	{
		yield return new WaitForEndOfFrame();

		isMusicMuted = Framework.SaveDataManager.GlobalData.HasMutedMusic;

		if (!isMusicMuted)
		{
			PlayMusic();
		}
	}

	public override void MuteMusic(bool p_mute)
	{
		isMusicMuted = p_mute;
		if (isMusicMuted)
		{
			StopMusic();
		}
		else
		{
			PlayMusic();
		}
	}

	public override bool IsMusicMuted()
	{
		return isMusicMuted;
	}

	public override void SetTheme(int p_theme)
	{
		// The int is cast without a range check. A value outside the enum, such as 9, is stored as
		// is, and CurrentThemeString then returns "9".
		currentTheme = (LevelTheme)p_theme;
	}

	public override bool IsVisualTheme(int p_theme)
	{
		return false;
	}

	private void PlayMusic()
	{
		StopMusic();

		if (IsMenuScene())
		{
			Framework.SoundManager.Play("MenuMusic");
		}
		else
		{
			Framework.SoundManager.Play("RaceMusic");
		}
	}

	private void StopMusic()
	{
		Framework.SoundManager.Stop("MenuMusic");
		Framework.SoundManager.Stop("RaceMusic");
	}

	// Helpers
	private bool IsMenuScene()
	{
		if (Application.loadedLevelName == "menu")
		{
			return true;
		}

		return false;
	}
}
