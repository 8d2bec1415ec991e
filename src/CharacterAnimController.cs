/*
 * Drives a placard-holding character through idle, correct-answer and wrong-answer states with the
 * legacy Animation component, and writes the message text and colour into its child UILabels.
 * Answer calls look up a localization key among the placard assets loaded in Start; a matching
 * asset can override colour and show time and add a delayed sound. The state field and the last
 * key let one-off clips such as flips restore the current placard through SetAnimation with
 * queueing. The shadow tween helpers reset side-flip clip speeds to 1 when the tween ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterAnimController : MonoBehaviour
{
	public float IdleFadeLength;
	public float AnswerInFadeLength;
	public float AnswerOutFadeLength;
	
	public string BasicIdleAnimation;
	public string[] FillerIdleAnimations;
	
	public string CorrectAnswerUpAnimation;
	public string CorrectAnswerIdleAnimation;
	public string CorrectAnswerDownAnimation;
	
	public string WrongAnswerUpAnimation;
	public string WrongAnswerIdleAnimation;
	public string WrongAnswerDownAnimation;
	
	public string BackFlipAnimation;
	public string SideFlipAnimation;
	public string SideFlipToggleGlassesAnimation;
	public string OneStarAnimation;
	public string TwoStarAnimation;
	/// <summary>
	/// Static, so every instance shares it; ToggleDivingGlasses reads it.
	/// </summary>
	public static bool ShowGlasses = false;
	
	private bool placardMessagesLoaded;
	private CharacterAnimState animationState;
	/// <summary>
	/// timerStart and timerLength are set by the answer calls when they get a non-zero post delay,
	/// in RealTime seconds.
	/// </summary>
	private float timerStart;
	private float timerLength;
	
	/// <summary>
	/// Last localization key passed to an answer call; the flip and star methods replay it.
	/// </summary>
	private string currentPlacardLocalizationString;
	
	[SerializeField] protected float bunnySideFlipAnimSpeedOnThemeChange = 1.0f;
	[SerializeField] protected GameObject bunnyShadowGO;
	
	private List<SO_PlacardMessage> placardMessages = new List<SO_PlacardMessage>();
	
	#region PUBLIC_ANIM_COMMANDS
	
	private bool onBaseIdle = true; 
	
	void Start()
	{
		// load all the placard messages so we can grab info on them - colour, audioclip etc
		if (!placardMessagesLoaded) {
			// Every asset in a PlacardMessages Resources folder is kept in placardMessages, which
			// is later searched by LocalizerString.
			var loaded = Resources.LoadAll("PlacardMessages");
			
			foreach (var o in loaded) {
				var sp = (SO_PlacardMessage)o;
				if (sp != null)
					placardMessages.Add(sp);
			}
			
			placardMessagesLoaded = true;
		}
	}
	
	void BlendAnimation()
	{
		switch (animationState)
		{
		case CharacterAnimState.Idle:
			if (onBaseIdle){
				PlayRandomFillerIdleAnimation ();
			} else {
				PlayBasicIdleAnimation();
			}
			break;
		case CharacterAnimState.CorrectAnswer:
			if (timerLength != 0f && RealTime.time >= (timerStart + timerLength))
			{
				timerLength = 0f;
				PlayBasicIdleAnimation();
			}
			else animation.CrossFadeQueued(CorrectAnswerIdleAnimation, IdleFadeLength);
			break;
		case CharacterAnimState.WrongAnswer:
			if (timerLength != 0f && RealTime.time >= (timerStart + timerLength))
			{
				timerLength = 0f;
				PlayBasicIdleAnimation();
			}
			else animation.CrossFadeQueued(WrongAnswerIdleAnimation, IdleFadeLength);
			break;
		}
	}
	
	public void ToggleDivingGlasses()
	{
		// FindChild only searches direct children, so without a diveglass child nothing changes.
		Transform glassesObj = transform.FindChild("diveglass");
		if (glassesObj != null) {
			if (ShowGlasses) {
				glassesObj.renderer.enabled = true;
			} else {
				glassesObj.renderer.enabled = false;
			}
		}
	}
	
	public void PlayBasicIdleAnimation()
	{
		// From an answer state, the matching Down clip lowers the placard before idle is queued;
		// from any other state it only queues another idle cross-fade.
		switch (animationState)
		{
		case CharacterAnimState.CorrectAnswer:
			animation.CrossFade(CorrectAnswerDownAnimation, AnswerOutFadeLength);
			animation.PlayQueued(BasicIdleAnimation);
			break;
		case CharacterAnimState.WrongAnswer:
			animation.CrossFade(WrongAnswerDownAnimation, AnswerOutFadeLength);
			animation.PlayQueued(BasicIdleAnimation);
			break;
		default:
			animation.CrossFadeQueued(BasicIdleAnimation, IdleFadeLength);
			break;
		}
		animationState = CharacterAnimState.Idle;
		onBaseIdle = true;
	}
	
	protected void PlayRandomFillerIdleAnimation()
	{
		// Random.Range with ints excludes the upper bound, so any result is a valid index, but
		// FillerIdleAnimations needs at least one entry or index 0 is out of range.
		animation.CrossFade(FillerIdleAnimations[Random.Range(0, FillerIdleAnimations.Length)], IdleFadeLength);
		onBaseIdle = false;
	}
	
	public void PlayCorrectAnswerAnimation (string p_localizationString, float p_postDelay = 0f, bool p_queue = false)
	{
		currentPlacardLocalizationString = p_localizationString;
		
		// A matching placard asset supplies its colour and its TimeToShow, which replaces
		// p_postDelay, and may start its sound after AudioClipDelay; with no match the label is
		// black and p_postDelay is used.
		var so = GetPlacardMessageSO(p_localizationString);
		
		if (so != null) {
			if (so.AudioClip != null)
				StartCoroutine(DelayedPlayAudioClip(so.AudioClip, so.AudioClipDelay));
			
			PlayCorrectAnswerAnimation(Localizer.Instance.Localize(p_localizationString), so.Color, so.TimeToShow, p_queue);
		} else {
			PlayCorrectAnswerAnimation(Localizer.Instance.Localize(p_localizationString), Color.black, p_postDelay, p_queue);
		}
	}
	
	public void PlayCorrectAnswerAnimation (string p_message, Color p_labelColor, float p_postDelay = 0f, bool p_queue = false)
	{
		// Alpha is forced to 1, so a colour with zero alpha from an asset or a caller still shows.
		p_labelColor.a = 1f;
		
		UILabel[] labels = GetComponentsInChildren<UILabel>(true);
		foreach (UILabel label in labels)
		{
			label.text = p_message;
			label.color = p_labelColor;
		}
		
		// A queued fade waits for the current clip to end, which lets a flip finish before the
		// placard rises; the answer idle loop is always queued after the Up clip.
		if (p_queue)
			animation.CrossFadeQueued(CorrectAnswerUpAnimation, AnswerInFadeLength);
		else
			animation.CrossFade(CorrectAnswerUpAnimation, AnswerInFadeLength);
		
		animation.CrossFadeQueued(CorrectAnswerIdleAnimation, IdleFadeLength);
		animationState = CharacterAnimState.CorrectAnswer;
		if (p_postDelay != 0f)
		{
			timerLength = p_postDelay;
			timerStart = RealTime.time;
		}
	}
	
	public void PlayWrongAnswerAnimation (string p_localizationString, float p_postDelay = 0f, bool p_queue = false)
	{
		currentPlacardLocalizationString = p_localizationString;
		
		// Same lookup and fallbacks as the correct-answer path, but with the wrong-answer clips.
		var so = GetPlacardMessageSO(p_localizationString);
		
		if (so != null) {
			if (so.AudioClip != null)
				StartCoroutine(DelayedPlayAudioClip(so.AudioClip, so.AudioClipDelay));
			
			PlayWrongAnswerAnimation(Localizer.Instance.Localize(p_localizationString), so.Color, so.TimeToShow, p_queue);
		} else {
			PlayWrongAnswerAnimation(Localizer.Instance.Localize(p_localizationString), Color.black, p_postDelay, p_queue);
		}
	}
	
	public void PlayWrongAnswerAnimation (string p_message, Color p_labelColor, float p_postDelay = 0f, bool p_queue = false)
	{
		p_labelColor.a = 1f;
		
		UILabel[] labels = GetComponentsInChildren<UILabel>(true);
		foreach (UILabel label in labels)
		{
			label.text = p_message;
			label.color = p_labelColor;
		}
		
		if (p_queue)
			animation.CrossFadeQueued(WrongAnswerUpAnimation, AnswerInFadeLength);
		else
			animation.CrossFade(WrongAnswerUpAnimation, AnswerInFadeLength);
		
		animation.CrossFadeQueued(WrongAnswerIdleAnimation, IdleFadeLength);
		animationState = CharacterAnimState.WrongAnswer;
		if (p_postDelay != 0f)
		{
			timerLength = p_postDelay;
			timerStart = RealTime.time;
		}
	}
	
	public void PlaySideFlipAnimation()
	{
		// Play in its default mode stops other clips on the same layer. SetAnimation then
		// re-enters the stored state with queueing, so the placard or idle follows the flip and
		// any placard sound plays again.
		animation.Play(SideFlipAnimation);
		SetAnimation(animationState, currentPlacardLocalizationString, true);
	}
	
	public void PlayOneStarAnimation()
	{
		animation.Play(OneStarAnimation);
		SetAnimation(animationState, currentPlacardLocalizationString, true);
	}

	public void PlayTwoStarAnimation()
	{
		animation.Play(TwoStarAnimation);
		SetAnimation(animationState, currentPlacardLocalizationString, true);
	}
	
	public void PlaySideFlipToggleGlassesAnimation()
	{
		animation.Play(SideFlipToggleGlassesAnimation);
		SetAnimation(animationState, currentPlacardLocalizationString, true);
	}
	
	public void PlayBackFlipAnimation()
	{
		animation.Play(BackFlipAnimation);
		SetAnimation(animationState, currentPlacardLocalizationString, true);
	}
	#endregion
	
	/// <summary>
	/// For answer states p_animMessage is a localization key, because this overload localizes it
	/// and looks up its placard asset. The delay passed is 0, but an asset's TimeToShow still
	/// applies.
	/// </summary>
	public void SetAnimation(CharacterAnimState p_animState, string p_animMessage, bool p_queue = false)
	{
		switch (p_animState)
		{
		case CharacterAnimState.Idle:
			PlayBasicIdleAnimation();
			break;
		case CharacterAnimState.CorrectAnswer:
			PlayCorrectAnswerAnimation(p_animMessage, 0f, p_queue);
			break;
		case CharacterAnimState.WrongAnswer:
			PlayWrongAnswerAnimation(p_animMessage, 0f, p_queue);
			break;
		}
	}
	
	private IEnumerator DelayedBasicIdle(float p_delay)
	{
		yield return new WaitForSeconds(p_delay);
		PlayBasicIdleAnimation();
	}
	
	private Color GetPlacardMessageColor(string p_localizerString)
	{
		foreach (var so in placardMessages) {
			if (so.LocalizerString == p_localizerString) {
				return so.Color;
			}
		}
		
		return Color.black;
	}
	
	private SO_PlacardMessage GetPlacardMessageSO(string p_localizerString)
	{
		foreach (var so in placardMessages) {
			if (so.LocalizerString == p_localizerString) {
				return so;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Waits the delay in scaled game time, then passes the clip's name, not the clip itself, to
	/// Framework.SoundManager.
	/// </summary>
	private IEnumerator DelayedPlayAudioClip(AudioClip p_audioClip, float p_delay)
	{
		yield return new WaitForSeconds(p_delay);
		
		Framework.SoundManager.Play(p_audioClip.name);
	}
	
	public virtual void TweenBunnyShadowOnSideFlip(){
		// override in inherited classes
	}
	
	protected void TweenBunnyShadowBackToNormal(){
		// check if fields not assigned
		if(!bunnyShadowGO)
			Debug.LogError("Bunny Shadow Game Object not assigned in Editor");
		
		// Setup tween
		var tween = UITweener.Begin<TweenPosition>(bunnyShadowGO, 0.5f);
		tween.style = UITweener.Style.Once;
		// The shadow starts 2 units below its rest position and slides back to zero over 0.5
		// seconds, after a 1.3 second delay.
		tween.from = new Vector3(0f, -2f, 0f);
		tween.to = Vector3.zero;
		tween.delay = 1.3f;
		tween.method = UITweener.Method.Linear;
		// Added as one-shot, so ResetTweens runs once for this tween and not on every later
		// finish.
		EventDelegate.Add(tween.onFinished, ResetTweens, true);
	}
	
	void ResetTweens(){
		// check if fields not assigned
		if(!bunnyShadowGO)
			Debug.LogError("Bunny Shadow Game Object not assigned in Editor");

		// normalize speed (higher speed means lower duration on animation)
		NormalizeSpeedForJumpAnimation();
		
		// Disabling every tweener under the shadow stops them until one is begun again.
		var tweens = bunnyShadowGO.GetComponentsInChildren<UITweener>();
		foreach (var tween in tweens)
			tween.enabled = false;
	}
	
	protected void SetSpeedForJumpAnimation(float speed){
		// Only side-flip clips that are currently enabled, meaning playing, get the new speed.
		if(base.animation["KN_SideFlip"].enabled)
			SetAnimationSpeed("KN_SideFlip", speed);
		if(base.animation["KN_SideFlipGlasses"].enabled)
			SetAnimationSpeed("KN_SideFlipGlasses", speed);
	}
	
	void NormalizeSpeedForJumpAnimation(){
		if(base.animation["KN_SideFlip"].enabled)
			SetAnimationSpeed("KN_SideFlip", 1.0f);
		if(base.animation["KN_SideFlipGlasses"].enabled)
			SetAnimationSpeed("KN_SideFlipGlasses", 1.0f);
	}
	
	public void SetAnimationSpeed(string animationName, float speed){
		// The indexer gives null for an unknown clip name, which tests false, so unknown names are
		// ignored.
		if(base.animation[animationName])
			base.animation[animationName].speed = speed;
	}
}
