/*
 * Drives a computer-controlled racer that uses the same BunnyRun movement component as the player.
 * Every frame it rerolls its speed from its distance to the player. Whenever BunnyRun says it must
 * act at a fence, it picks either a correct or a wrong answer child of the current fence. The
 * fence list is copied from LevelStatus while it is empty, and currentFence advances only on a
 * correct jump.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIBunny : MonoBehaviour {
	public BunnyRun playerBunny;
	public int jumpProbability;
	public int currentFence;
	private bool currentFenceWasFailed;
	private BunnyRun myRunningScript;
	private bool hasFailedOnce;
	private float waitTimer;
	private float speedMultiplierTimer;

	public float speedDoublingDistance = 10f;
	public float speedDoublingMaxMultiplier = 4f;
	public float correctAnsweringDistance = 2f;

	public List<GameObject> fences = new List<GameObject>();
	// Use this for initialization
	void Start () {
		myRunningScript = GetComponent<BunnyRun>();
	}
	
	private void FailFence()
	{
		foreach(Transform child in fences[currentFence].transform)
		{
			if( child.GetComponent<Fence>().answer.isCorrect == false)
			{
				child.GetComponent<Fence>().WasSelected(gameObject);
				hasFailedOnce = true;
				currentFenceWasFailed = true;
				break;
			}
		}
	}
	private void JumpFence()
	{
		foreach(Transform child in fences[currentFence].transform)
		{
			if( child.GetComponent<Fence>().answer.isCorrect)
			{
				child.GetComponent<Fence>().WasSelected(gameObject);

			}
		}
		currentFence++;	
		currentFenceWasFailed = false;
		waitTimer = 0f;
	}
	
	private void ForceJumpFence()
	{
		myRunningScript.StopRunning(true);
		JumpFence();
	}
	void Update () 
	{
		if(fences.Count == 0 )
			fences.AddRange(LevelStatus.Instance.fences);

		// Positive when the player is ahead on z: AI at 30 and player at 25 gives -5. Once the AI
		// leads by at least correctAnsweringDistance (2 by default), it answers correctly.
		float playerDistance = -(transform.position.z - playerBunny.transform.position.z);

		speedMultiplierTimer -= Time.deltaTime;
		if(speedMultiplierTimer < 0f) {
			if(playerDistance >= 0f) {
				myRunningScript.SetSpeedMultiplier(Random.Range(0.7f, 0.9f));
			}
			else {
				// When the AI leads, the upper bound grows with the lead: a 20-unit lead with
				// speedDoublingDistance 10 gives 1 + 2 = 3, capped at speedDoublingMaxMultiplier.
				myRunningScript.SetSpeedMultiplier(
					Random.Range(1f, Mathf.Clamp(1f + (-playerDistance)/speedDoublingDistance, 1f, speedDoublingMaxMultiplier))
				);
			}
			speedMultiplierTimer = Random.Range(0.5f, 1.5f);
		}

		if(myRunningScript.ShouldWaitForAction() && waitTimer == 0f) {
			waitTimer = Time.time + Random.Range(0.5f,1.25f);
		}

		if(currentFence < fences.Count)
		{
			if (!myRunningScript.ShouldWaitForAction() && currentFenceWasFailed && playerDistance <= -correctAnsweringDistance)
			{
				ForceJumpFence();
			}
			else if(myRunningScript.ShouldWaitForAction())
			{
				if(playerDistance <= -correctAnsweringDistance)
				{
					JumpFence();
				}
				else if(fences.Count == currentFence+1 && hasFailedOnce == false)
				{
					// On the last fence, an AI that has never failed fails once unless it already
					// leads by the threshold.
					FailFence();
				}
				else if (Random.Range(0, 101)<= jumpProbability)
				{
					// The int overload excludes 101, so draws run 0 to 100: jumpProbability 70
					// succeeds on 71 of 101 draws.
					JumpFence();
				}
				else
				{
					FailFence();
				}
			}
		}
	}
}
