/*
 * Tracks named stopwatch timers in whole seconds, held by one scene component that Instance finds
 * or creates. StartTimer adds a running entry and PauseTimer folds the running span into
 * elapsedTime and clears the start. ContinueTimer sets a fresh start, and StopTimer returns the
 * total and drops the entry. Every reading goes through TimePassed, which also stamps timerStop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class StopWatchSingleton : MonoBehaviour
{

	private static StopWatchSingleton instance;

	List<ActiveTimer> timerList = new List<ActiveTimer>();

	// Use this for initialization
	void Awake()
	{
		// When this extension call returns false, Awake stops before this object can become the
		// instance.
		if (!this.DontDestroyOnLoad(instance))
		{
			return;
		}

		if (instance == null)
		{
			instance = this;
		}


	}

	public static StopWatchSingleton Instance
	{
		get
		{
			if (instance == null)
			{
				// Reuses an object named StopWatchSingleton already in the scene, or else creates
				// one with this component attached.
				if (GameObject.Find("StopWatchSingleton") != null)
				{
					instance = GameObject.Find("StopWatchSingleton").GetComponent<StopWatchSingleton>();
				}
				else
				{
					instance = (new GameObject("StopWatchSingleton")).AddComponent<StopWatchSingleton>();
				}


			}

			return instance;
		}


	}

	public void StartTimer(string p_TimerName)
	{

		// A duplicate name is refused and logged, and the existing timer, running or paused, stays
		// unchanged.
		var item = timerList.FirstOrDefault(x => x.timerName == p_TimerName);
		if (item == null)
		{
			timerList.Add(new ActiveTimer
			{
				timerName = p_TimerName,
				timerStart = DateTime.Now,
				timerStop = null

			});
		}
		else
		{
			Debug.LogError("Timer: " + p_TimerName + " is already running!");
		}

	}

	public void PauseTimer(string p_TimerName)
	{

		ActiveTimer activeTimer = FindTimerByName(p_TimerName);
		if (activeTimer != null)
		{
			//calculate the time in sec that the timer has been running and add that
			activeTimer.elapsedTime = TimePassed(activeTimer);
			// No start while paused, so only elapsedTime counts until the timer continues.
			activeTimer.timerStart = null;
		}


	}

	public void ContinueTimer(string p_TimerName)
	{

		ActiveTimer activeTimer = FindTimerByName(p_TimerName);
		if (activeTimer != null)
		{
			activeTimer.timerStart = DateTime.Now;
		}


	}

	public int StopTimer(string p_TimerName)
	{

		ActiveTimer activeTimer = FindTimerByName(p_TimerName);
		// An unknown name gives null here, so TimePassed logs and returns 0, and Remove finds
		// nothing.
		int sec = TimePassed(activeTimer);
		timerList.Remove(activeTimer);
		return sec;

	}

	public int GetPassedTime(string p_TimerName)
	{
		try
		{
			ActiveTimer activeTimer = FindTimerByName(p_TimerName);
			return TimePassed(activeTimer);
		}
		catch
		{
			Debug.LogError("Could not return the time!");
			return 0;
		}

	}

	private int TimePassed(ActiveTimer p_ActiveTimer)
	{

		TimeSpan? passed = new TimeSpan?();
		int sec = 0;
		try
		{
			p_ActiveTimer.timerStop = DateTime.Now;
			// While paused, timerStart is null, so passed is null and only elapsedTime counts;
			// fractions of a second are truncated.
			passed = p_ActiveTimer.timerStop - p_ActiveTimer.timerStart;
			sec = p_ActiveTimer.elapsedTime + (int)(passed.GetValueOrDefault().TotalSeconds);

		}
		catch (NullReferenceException)
		{
			Debug.LogError("Timer object was null, could not calculate time!");
		}

		return sec;
	}

	public ActiveTimer FindTimerByName(string p_TimerName)
	{
		var activeTimer = timerList.FirstOrDefault(x => x.timerName == p_TimerName);
		if (activeTimer == null)
		{
			Debug.LogError("Timer was not found: " + p_TimerName + "!");
			return null;
		}

		return activeTimer;
	}

	public bool DoesTimerExist(string p_TimerName)
	{
		var item = timerList.FirstOrDefault(x => x.timerName == p_TimerName);
		if (item != null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void DestroyStopWatch()
	{
		Destroy(instance.gameObject);
	}

	public class ActiveTimer
	{
		public DateTime? timerStart { get; set; }

		public DateTime? timerStop { get; set; }

		public int elapsedTime;

		public string timerName { get; set; }
	}
}
