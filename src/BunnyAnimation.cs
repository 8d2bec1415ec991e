/*
 * Plays character clips through an Animation found among its children, fetched on the first read
 * of animator and then cached; PlayAnimation cross-fades to the clip named by the enum member in
 * lower case.
 */
using UnityEngine;

public class BunnyAnimation : MonoBehaviour {
	
	private Animation myAnimator;
	
	public Animation animator
	{
		get
		{
			if( myAnimator == null )
			{
				myAnimator = GetComponentInChildren<Animation>();
			}
			return myAnimator;
		}
		set
		{
			myAnimator = value;
		}
	}
	
	public BunnyAnimations defaultAnimation;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void PlayAnimation( BunnyAnimations p_WantedAnimation, float fadeSpeed = 0.2f )
	{
		animator.CrossFade( p_WantedAnimation.ToString().ToLower(), fadeSpeed );
	}
}
