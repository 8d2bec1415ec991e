/*
 * Spins a carrot pickup and grows it as the player bunny, found by its tag, gets closer along z.
 * Once the carrot is larger than a threshold, it starts its particles once and shows the
 * CarrotCollect background, if there is one.
 */
using UnityEngine;

public class CarrotBoost : MonoBehaviour
{
    public GameObject bunny;
    private bool areParticlesPlaying = false;
    private float particlePlayScale;

    private void Start()
    {
        // BunnyRun gives only the player the Player tag.
        bunny = GameObject.FindWithTag("Player");
        areParticlesPlaying = false;
        GetComponentInChildren<ParticleSystem>().Stop();
        particlePlayScale = 1.5f;
    }

    private void Update()
    {
        transform.Rotate(new Vector3(10, 50, 0) * Time.deltaTime);
        var _distanceBetween = Mathf.Abs(bunny.transform.position.z - transform.position.z);
        var _logDistance = Mathf.Log(_distanceBetween);
        // Scale is 5 minus ln of the z distance, clamped to 0..5. For example, 100 units gives
        // about 0.4, and 1 unit or less gives 5; at distance 0 the log is negative infinity, which
        // clamps to 0.
        float _carrotScale = 5f - Mathf.Clamp(_logDistance, 0f, 5f);
        transform.localScale = new Vector3(_carrotScale, _carrotScale, _carrotScale);

        // A scale above 1.5 means the log is below 3.5, which is a z distance under about 33
        // units.
        if (_carrotScale > particlePlayScale && areParticlesPlaying == false)
        {
            StartPlayingCarrotParticles();
        }
    }

    void StartPlayingCarrotParticles()
    {
        GetComponentInChildren<ParticleSystem>().Play();
        if (GetComponent<CarrotCollect>() != null && GetComponent<CarrotCollect>().carrotBackground != null && GetComponent<CarrotCollect>().carrotBackground.renderer != null)
            GetComponent<CarrotCollect>().carrotBackground.renderer.enabled = true;
        // The particles are never stopped here, so this runs at most once per carrot.
        areParticlesPlaying = true;
    }
}
