/*
 * Scene component that holds the rate app dialog thresholds, set in the Inspector and read through
 * read-only properties; Start keeps its object alive across scene loads.
 */
using UnityEngine;

public class RateAppDialogConfiguration : MonoBehaviour {

	[SerializeField]
	private int minRacesToShow = 3;

	[SerializeField]
	private int minSessionsToShow = 3;

	[SerializeField]
	private int cancelCountToDisable = 5;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}

	public int MinRacesToShow { get { return minRacesToShow; } }

	public int MinSessionsToShow { get { return minSessionsToShow; } }

	public int NumberCancelsInRateDialogToNotShowDialog { get { return cancelCountToDisable; } }
}
