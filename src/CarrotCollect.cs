/*
 * Flies a clicked carrot into the player and then grants a speed boost. CarrotClicked finds the
 * object tagged "Player", records the starting distance and starts the MoveCarrotToPlayer
 * coroutine. Each frame that coroutine moves the carrot toward the player, speeding it up and
 * shrinking it, until it is within carrotDestroyDistance. DestroyCarrot then records the
 * collection and starts the boost.
 */
using UnityEngine;
using System.Collections;

public class CarrotCollect : MonoBehaviour
{
    /// <summary>
    /// Compared with the distance to the player's pivot, not with the point 0.5 units above it that
    /// the carrot aims at.
    /// </summary>
    public float carrotDestroyDistance = 1;
    public float carrotSpeed = 3;
    private GameObject playerBunny;
    public float carrotPlayerDistance = 0;
    public bool hasBeenSelected = false;
	public GameObject carrotBackground;
    /// <summary>
    /// Starts the fly-to-player animation; the boost is granted when it arrives.
    /// </summary>
    public void CarrotClicked()
    {
        hasBeenSelected = true;
        playerBunny = GameObject.FindWithTag("Player");
		// Seeds the loop test, so a carrot clicked while already within carrotDestroyDistance
		// skips the flight and is collected at once.
		carrotPlayerDistance = Vector3.Distance(transform.position, playerBunny.transform.position);
		Framework.SoundManager.Play("BoostCollected");

        Transform _carrotParticles = transform.Find("PS");
        _carrotParticles.GetComponent<ParticleSystem>().Stop();

        if (carrotBackground != null)
        {
            Destroy(carrotBackground);
        }

        StartCoroutine("MoveCarrotToPlayer");
    }

    private void FixedUpdate()
    {
        // Unity's == treats a destroyed background as null, so the spin stops after CarrotClicked
        // destroys it.
        if (carrotBackground!= null && carrotBackground.renderer.enabled)
        {
          
            carrotBackground.transform.Rotate(new Vector3(0, 0, 40) * Time.deltaTime);
        }
    }

    private void DestroyCarrot()
    {
        GA.API.Design.NewEvent("LevelStats:Map" + BMR2_GameManager.Instance.CurrentMapNumber + ":Level" + BMR2_GameManager.Instance.CurrentLevelNumber + ":CarrotCollected");
		LevelStatus.Instance.CarrotCollected ();
        Framework.SoundManager.Play("CarrotCollected");
        // If a boost is already running, StartSpeedBoosting restarts it, so the timer resets
        // rather than adding up.
        playerBunny.GetComponent<BunnyRun>().StartSpeedBoosting(BoostType.Boost_Carrot);
        gameObject.SetActive(false);
    }

    IEnumerator MoveCarrotToPlayer()
    {
        TrailRenderer trail = gameObject.GetComponent<TrailRenderer>();
        trail.enabled = true;

        var _scaleComponent = transform.localScale.x;
        // Speed grows by 5% per frame so the carrot always catches up even with a moving player;
        // scale shrinks 4% per frame meanwhile.
        while (carrotPlayerDistance > carrotDestroyDistance)
        {
            var _moveVector = (playerBunny.transform.position + new Vector3(0, 0.5f, 0)) - transform.position;
            // Each step covers a share of the remaining gap. Example: a gap of 4, speed 3 and
            // deltaTime 0.02 move the carrot 0.24 units.
            transform.position += _moveVector * Time.deltaTime * carrotSpeed;
            carrotSpeed = carrotSpeed * 1.05f;
            carrotPlayerDistance = Vector3.Distance(transform.position, playerBunny.transform.position);
            _scaleComponent *= 0.96f;
            transform.localScale = new Vector3(_scaleComponent, _scaleComponent, _scaleComponent);
            yield return null;
        }

        // The carrot is deactivated, not destroyed, after granting the boost.
        DestroyCarrot();
    }
}
