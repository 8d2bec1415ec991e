/*
 * Drives the end-of-level screen. Initialise runs any save the game manager asked for, and Update
 * pulses two background textures. AnimateStars hides the unearned stars and tweens the rest in one
 * after another. The finish callback of the last earned star starts a coroutine that spawns each
 * queued badge, flies it onto the screen, then into the wonder book, where it shrinks, is
 * destroyed and lights the book button particles. Button handlers log analytics, play a click and
 * switch particles off. Static helpers pick the popup, if any, that follows the screen.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class EndScreenMenu : IMenu
{	
	/// <summary>
	/// The stars are indexed 0 to 2 directly everywhere in this class, so all three slots must be
	/// assigned.
	/// </summary>
	[SerializeField]
	private GameObject[] star = new GameObject[3];
	
	public UITexture rollingImageThin;
	public UITexture rollingImageThick;	
    /// <summary>
    /// Gates the whole badge sequence: while false, no badge is spawned even if the queue has
    /// entries.
    /// </summary>
    protected bool showBadge = false;		
	
	public GameObject ParticlesStar1;
	public GameObject ParticlesStar2;
	public GameObject ParticlesStar3;
	public GameObject ParticleWonderBook;
	public GameObject nextButtonObject;
	
	/// <summary>
	/// Each entry's integer value selects the sprite badge_(value+1), so values must lie in 0..22
	/// to fit badgeNameArray.
	/// </summary>
	protected List<Badge> badgesTweenQueue = new List<Badge>();	
	private string[] badgeNameArray = new string[23];
	
	
	private ParticleSystem wonderBookButtonParticles;
    /// <summary>
    /// Holds the most recently spawned badge. The screen tween and the wonder book tween both read
    /// it when they start, so it must still point at the right badge at those moments.
    /// </summary>
    private GameObject currentlyTweenedBadgeObject;
	
    /// <summary>
    /// Stores the star count last passed to AnimateStars. Each star's finish callback compares
    /// against it to tell whether that star is the last one earned.
    /// </summary>
    private int starCount = 0;
	
	
	//EDITOR EXPOSED VARIABLES
    [SerializeField]
    private GameObject badgeSpritePrefab;
    [SerializeField]
    private Vector3[] starsEndPosition = new Vector3[3];
    [SerializeField]
    private Vector3 badgeToScreenTweenEndPos;  // the end place of the badge
    [SerializeField]
    private Vector3 startPositionForAllRewardTweens;
    [SerializeField]
	private float starTweenDurationInSecs;  // duration of the star reward tween
    [SerializeField]
    private Vector3 starsStartScale;
    [SerializeField]
    private Vector3 badgeToWonderBookEndPos;     // the final destination of the badge
    [SerializeField]
    private float showBadgeOnScreenDuration;  // how long the badge is shown after appeared
    [SerializeField]
    private float badgeToScreenTweenDuration;         // the duration of the badge tween to the screen
    [SerializeField]
    private float badgeToWonderBookTweenDuration;       // the duration of the tween to the WonderBook
	
	
	
	/// <summary>
	/// Filled by SetStarsAnimationTween. The finish callbacks are attached to these tweens
	/// afterwards, so that method must run first.
	/// </summary>
	private TweenPosition[] starsAnimationTween = new TweenPosition[3];
	
	public override void Initialise()
	{		
		ActivateAllParticleSystems(true);

		if(ParticleWonderBook != null)
		{
			wonderBookButtonParticles = ParticleWonderBook.GetComponent<ParticleSystem>();
			if(wonderBookButtonParticles == null)
			{
				Debug.LogError("Game Object Not Found: Wonder Book Button Particles");
			}
			else
			{
				// Stopped here so the book particles only start once a badge lands in the book.
				wonderBookButtonParticles.Stop();				
			}
		}
		
		// Puts every star back at the shared start point at scale one and disables leftover
		// tweens, so a reused screen starts from the same state.
		ResetStarsTransforms();		
		
		if(GameManager.Instance.SaveDataInEndScreen)
		{
			Framework.SaveDataManager.SaveAll();
			// The flag is cleared after saving, so one request produces exactly one save.
			GameManager.Instance.SaveDataInEndScreen = false;
		}
		
	}
	
	
    void Update()
	{
		float multiplier = 1f;
		// PingPong with length 1 makes t rise from 0 to 1 and fall back, a two-second cycle. For
		// example, at 0.5 s t is 0.5, giving a thin alpha of 0.2 and a thick alpha of 0.3.
		float t = Mathf.PingPong(Time.time,multiplier)/multiplier;
		rollingImageThin.alpha = Mathf.Lerp(0.1f, 0.3f, t);
		rollingImageThick.alpha = Mathf.Lerp(0.1f, 0.5f, t);		
	}
	
	/// <summary>
	/// These base handlers only log an event, play a click and switch particles off; none of them
	/// changes menus.
	/// </summary>
	public virtual void OnReplayButtonClicked()
	{
		GA.API.Design.NewEvent("EndScreen:Retry");
		Framework.SoundManager.Play("MenuClick");
		ActivateAllParticleSystems(false);
	}
	
	public virtual void OnMenuButtonClicked()
	{
		GA.API.Design.NewEvent("EndScreen:MainMenu");
		Framework.SoundManager.Play("MenuClick");
		ActivateAllParticleSystems(false);
	}
	
	public virtual void OnNextButtonClicked()
	{
		GA.API.Design.NewEvent("EndScreen:NextLevel");
		Framework.SoundManager.Play("MenuClick");
		ActivateAllParticleSystems(false);
	}
	
	public virtual void OnRosetteClicked()
	{
		GA.API.Design.NewEvent("EndScreen:PlayerProgress");
		Framework.SoundManager.Play("MenuClick");
		ActivateAllParticleSystems(false);
	}
	
	public virtual void OnWonderBookClicked()
	{
		GA.API.Design.NewEvent("EndScreen:WonderBook");
		Framework.SoundManager.Play("MenuClick");
		ActivateAllParticleSystems(false);
	}
	
	public void AnimateStars(int p_Stars)
	{
		starCount = p_Stars;
		// Hides the stars that were not earned; a value of 2 hides only the third. With 0 no star
		// tweens run, so the reward starts at once. Any value outside 0..3 starts nothing.
		switch(p_Stars)
		{
			case 0:
			{
				NGUITools.SetActive(star[0], false);
				NGUITools.SetActive(star[1], false);				
				NGUITools.SetActive(star[2], false);			
				TriggerRewardAnimation();
			}	
			break;
			
			case 1:
			{
				NGUITools.SetActive(star[1], false);				
				NGUITools.SetActive(star[2], false);
				TriggerStarsAnimation();
			}
			break;
			
			case 2:
			{
				NGUITools.SetActive(star[2], false);
				TriggerStarsAnimation();
			}		
			break;
			case 3:
			{
				TriggerStarsAnimation();
			}		
			break;
		}
	}
	
	
	/// <summary>
	/// Tweens and callbacks are set up for all three stars, including hidden ones. Only the active
	/// stars actually animate, so only their finish callbacks fire.
	/// </summary>
	public void TriggerStarsAnimation()
	{
		Debug.Log("Trigger stars animation");
		SetStarsAnimationTween();
        SetStarsAnimationFinishedCallbacks();
	}
	
	
	public void PlayStarParticles1()
	{
		ParticlesStar1.GetComponent<ParticleSystem>().Play();		
		Framework.SoundManager.Play("Star1");
	}
	
	public void PlayStarParticles2()
	{
		ParticlesStar2.GetComponent<ParticleSystem>().Play();
		Framework.SoundManager.Play("Star2");
	}
	
	public void PlayStarParticles3()
	{
		ParticlesStar3.GetComponent<ParticleSystem>().Play();
		Framework.SoundManager.Play("Star3");
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Clear removes particles already emitted before the objects are switched off. Any exception,
	/// for example from an unassigned star particle object, is swallowed and skips the remaining
	/// steps.
	/// </summary>
	private void ActivateAllParticleSystems(bool activate)
	{		
		try
		{
			if(!activate)
			{
				ParticlesStar1.GetComponent<ParticleSystem>().Clear();
				ParticlesStar2.GetComponent<ParticleSystem>().Clear();
				ParticlesStar3.GetComponent<ParticleSystem>().Clear();				
				if (ParticleWonderBook != null)
				{
					ParticleWonderBook.GetComponent<ParticleSystem>().Clear();
				}
			}
			ParticlesStar1.SetActive(activate);
			ParticlesStar2.SetActive(activate);
			ParticlesStar3.SetActive(activate);
			
			if(ParticleWonderBook != null)
			{
				ParticleWonderBook.SetActive(activate);
			}
		}
		catch
		{
		}
	}
	
	public void SetStarsAnimationTween()
	{
		//Tweens to trigger the animation
        float delay = 0.5f;
		// Each star starts 0.5 s after the previous one, with delays of 0.5, 1.0 and 1.5 s. Each
		// moves from its current local position to its configured end position.
		for (int i = 0; i < 3; ++i) 
		{
            starsAnimationTween[i] = UITweener.Begin<TweenPosition>(star[i], starTweenDurationInSecs);
            starsAnimationTween[i].from = star[i].transform.localPosition;
            starsAnimationTween[i].to = starsEndPosition[i];
            starsAnimationTween[i].method = UITweener.Method.EaseIn;
            starsAnimationTween[i].delay = delay;
			delay += 0.5f;
		}
    }
	
	public virtual void SetStarsAnimationFinishedCallbacks()
	{
		for (int i = 0; i < 3; ++i) 
		{
			// EventDelegate.Set replaces any callbacks already on the tween, so repeated runs
			// don't pile up handlers.
			switch(i)
			{
			case 0:
				EventDelegate.Set(starsAnimationTween[i].onFinished,OnStar1AnimationFinished);
				break;
			case 1:
				EventDelegate.Set(starsAnimationTween[i].onFinished,OnStar2AnimationFinished);		
				break;
			case 2:
				EventDelegate.Set(starsAnimationTween[i].onFinished,OnStar3AnimationFinished);		
				break;
			default:
				break;
            }
        }
	}
	
	
	
	
	
	public void TweenBadgeToScreen()
    {
        Debug.Log("Start tweening the badge to the screen.");
        // The wonder book step is added as a one-shot callback, so it fires once for each call of
        // this method.
        if (showBadge)
        {
			Framework.SoundManager.Play("RaceFinish");
			
            //BADGE TWEEN TO THE SCREEN
            TweenPosition badgeToScreenTween = UITweener.Begin<TweenPosition>(currentlyTweenedBadgeObject, badgeToScreenTweenDuration);
            // start position is the initial position of the badge
            badgeToScreenTween.from = startPositionForAllRewardTweens;

            // end position of the badge is the final badge tween position.
            badgeToScreenTween.to = badgeToScreenTweenEndPos;
            // the method of the tween
            badgeToScreenTween.method = UITweener.Method.EaseIn;
            // the tween to the wonder book starts when the badge tween has finished.
            EventDelegate.Add(badgeToScreenTween.onFinished, TweenBadgeToWonderBook, true);
        }
    }


	public void TweenBadgeToWonderBook()
    {
        // UITweener.Begin gets the badge's existing TweenPosition or adds one, so this
        // reconfigures the tween that just finished. The position and scale tweens both wait
        // showBadgeOnScreenDuration, then move the badge to the book and shrink it to 0.01 over
        // the same duration.
        TweenPosition badgeToWonderBookTween = UITweener.Begin<TweenPosition>(currentlyTweenedBadgeObject, badgeToWonderBookTweenDuration);
        badgeToWonderBookTween.from = currentlyTweenedBadgeObject.transform.localPosition;
        badgeToWonderBookTween.to = badgeToWonderBookEndPos;
        badgeToWonderBookTween.method = UITweener.Method.EaseIn;
        badgeToWonderBookTween.delay = showBadgeOnScreenDuration;
        EventDelegate.Set(badgeToWonderBookTween.onFinished, TweenBadgeToWonderBookFinished);

        TweenScale badgeScaleTween = UITweener.Begin<TweenScale>(currentlyTweenedBadgeObject, badgeToWonderBookTweenDuration);
        badgeScaleTween.from = currentlyTweenedBadgeObject.transform.localScale;
        badgeScaleTween.to = new Vector3(0.01f, 0.01f, 0.01f);
        badgeScaleTween.delay = showBadgeOnScreenDuration;
        badgeScaleTween.method = UITweener.Method.EaseIn;
    }


	public void TweenBadgeToWonderBookFinished()
    {
        Framework.SoundManager.Play("Book");
		// The finished tween is on the badge, which has now flown into the book.
		Destroy(UITweener.current.gameObject);
		
		// The particles are only played when stopped, so badges landing one after another don't
		// restart a running effect.
		if(wonderBookButtonParticles != null && wonderBookButtonParticles.isStopped)
        {
            TriggerWonderBookButtonParticles();
        }
    }
	
	
	public void TriggerWonderBookButtonParticles()
    {
        if (wonderBookButtonParticles != null)
        {
            wonderBookButtonParticles.Play();
        }
    }
    
	public virtual void OnStar1AnimationFinished()
	{
		//Show particles and play music
		PlayStarParticles1();
		
		// Only the last earned star starts the reward. With 2 stars, star 1 only plays its effect,
		// and star 2's finish starts the badges.
		if(starCount == 1)
		{
			TriggerRewardAnimation();
		}
    }
	
	public virtual void OnStar2AnimationFinished()
	{
        //Show particles and play music
		PlayStarParticles2();
		
		if(starCount == 2)
		{
			TriggerRewardAnimation();
		}
    }
	
	public virtual void OnStar3AnimationFinished()
	{
        //Show particles and play music
		PlayStarParticles3();
		
		if(starCount == 3)
		{
			TriggerRewardAnimation();
		}
    }
	
	
	
	private void TriggerRewardAnimation()
	{
		//User won sticky, show badge
        if (showBadge)
        {
            StartCoroutine(TweenUnlockedBadges());
		}
	}
	
	
	  
    private IEnumerator TweenUnlockedBadges()
    {
		// An empty queue ends the coroutine immediately.
		if(badgesTweenQueue.Count>0)
		{
			GameObject badgesParent = gameObject;	
			InitialiseBadgeNameArray();		
			float timeToWaitBetweenBadges = 0;
			// tween the badges
			for (int i = 0; i < badgesTweenQueue.Count; ++i)
			{
				currentlyTweenedBadgeObject = NGUITools.AddChild(badgesParent, badgeSpritePrefab);								
				// A badge value of 0 selects badge_1; any value above 22 throws an out-of-range
				// exception.
				currentlyTweenedBadgeObject.GetComponent<UISprite>().spriteName = badgeNameArray[(int)badgesTweenQueue[i]];

				// start the tweening
				TweenBadgeToScreen();
				// The next badge spawns 1 s before the current one ends its full trip; for
				// example, 1 + 2 + 1 − 1 = 3 s. The current-badge field is overwritten at each
				// spawn, so this wait must stay longer than badgeToScreenTweenDuration.
				timeToWaitBetweenBadges = badgeToScreenTweenDuration + showBadgeOnScreenDuration + badgeToWonderBookTweenDuration - 1f;
				yield return new WaitForSeconds(timeToWaitBetweenBadges);
			}
		}
    }

	
	private void ResetStarsTransforms()
	{
		for (int i = 0; i < 3; ++i) 
		{
			star[i].transform.localScale = Vector3.one;			
			star[i].transform.localPosition = startPositionForAllRewardTweens;
			
			// Child tweens are disabled too, so no leftover tween keeps moving a star after the
			// reset.
			UITweener[] tweens = star[i].GetComponentsInChildren<UITweener>();
			
			foreach (var tween in tweens)
			{
				tween.enabled = false;
			}
		}
	}
	
	private void InitialiseBadgeNameArray()
    {
        for (int i = 0; i < 23; ++i)
        {
            badgeNameArray[i] = "badge_" + (i + 1);
        }
    }
	
	
	#region PopUps
	
	//This function show popups: rate app, advertmenu, diploma menu and return false if nothing was shown.
	public static bool ShowPopups()
	{
		// No popup is shown from the scene named menu. The checks run in order (diploma, rate app,
		// advert) and stop at the first one that shows. With showDiploma false, the diploma check
		// is skipped.
		if(Application.loadedLevelName == "menu")
		{
			return false;
		}
		bool showDiploma = false;
		if(showDiploma && ShowDiplomaMenu())
		{
			return true;
		}
		else if(ShowRateApp())
		{
			return true;
		}
		else if(ShowAdvertMenu())
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	//a check only version
	public static bool ShowAdvertMenu()
	{
		// Always returns false, so the advert branch never shows anything.
		return false;
	}
	
	public static bool ShowRateApp()
	{
		RateAppDialogConfiguration rateAppConfigurationScript = Framework.MenuManager.FindMenuComponent<RateAppMenu>(true).GetComponent<RateAppDialogConfiguration>();
		
		Debug.Log("EndScreenMenu: checking rate app: has rated " + Framework.SaveDataManager.GlobalData.HasRated + ", have seen " + GameManager.userHasSeenRateAppDialogInThisExecution + ", launch count " + Framework.SaveDataManager.GlobalData.LaunchCount + ", have internet " + GameManager.Instance.UserHasInternet + ", show counter " + GameManager.rateAppShowCount + ", cancels " + Framework.SaveDataManager.GlobalData.numberOfRateCancels);
		
		// All five conditions must hold: not yet rated, not seen this run, enough launches,
		// internet available, and fewer cancels than the configured limit.
		if(!Framework.SaveDataManager.GlobalData.HasRated && 
           !GameManager.userHasSeenRateAppDialogInThisExecution && 
           Framework.SaveDataManager.GlobalData.LaunchCount >= rateAppConfigurationScript.MinSessionsToShow && 
           GameManager.Instance.UserHasInternet && 
           Framework.SaveDataManager.GlobalData.numberOfRateCancels < rateAppConfigurationScript.NumberCancelsInRateDialogToNotShowDialog)
		{
			GameManager.rateAppShowCount++;
			// Each qualifying call adds one to the counter. With MinRacesToShow set to 3, the
			// third qualifying end screen shows the dialog and resets the counter to 0. The seen
			// flag then blocks further showings while it stays set.
			if(GameManager.rateAppShowCount >= rateAppConfigurationScript.MinRacesToShow)
			{
				GameManager.rateAppShowCount = 0;
				GameManager.userHasSeenRateAppDialogInThisExecution = true;
				Framework.MenuManager.DeactivateMenu("EndScreenMenu", true);
				Framework.MenuManager.ActivateMenu("RateAppMenu", false);
				return true;
			}
		}
		return false;
	}
	
	public static bool ShowDiplomaMenu()
	{
		// The end screen is swapped for the diploma menu only when that menu is found and its
		// DecideOnAward returns true.
		if(Framework.MenuManager.FindMenuGameObject("DiplomaMenu", false) != null)
		{
			if(Framework.MenuManager.FindMenuGameObject("DiplomaMenu", true).GetComponent<DiplomaMenu>().DecideOnAward(string.Empty, string.Empty))
			{
				Framework.MenuManager.DeactivateMenu("EndScreenMenu", true);
				Framework.MenuManager.ActivateMenu("DiplomaMenu", false);
				return true;
			}
		}
		return false;
	}
	#endregion
}
