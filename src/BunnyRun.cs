/*
 * Moves a racing bunny along a list of waypoint objects. Each frame, Update raises or lowers the
 * speed toward a cap, moves the bunny toward the current waypoint's position in its own lane, and
 * turns it with a slerp. When the bunny gets close enough, it asks the Waypoint for an event, and
 * ChangeWaypoint turns that event into a new target, a fence leap, a stop or the race finish.
 * SetWaypoints must run before StartRunning, because targets are read from runningWaypoints by
 * index. Boosts swap the speed cap and acceleration for a while and then put the normal values
 * back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BunnyRun : MonoBehaviour
{
    /// <summary>
    /// Arrival radius around the current waypoint; SetEffectiveWaypointDistance enlarges it for
    /// fence waypoints.
    /// </summary>
    public float nextWaypointDistance;
    /// <summary>
    /// Divided by 10 to get the slerp rate per second in Update; for example, 5 completes a turn in
    /// 2 seconds.
    /// </summary>
    public int turningSpeed;
    public Transform frontCube;

    public bool isAIBunny = false;
    public bool isBoss = false;
    public int normalMaxSpeed;
    public int normalAcceleration;
    public float fenceDistanceMultiplier;
    public List<SO_Boost> boostsContainer;

    /// <summary>
    /// Lets StartSpeedBoosting know there is a running boost coroutine to stop.
    /// </summary>
    private bool isBoostActive = false;
    private int accelerationSpeed;
    private int runningSpeedMax;
    private Vector3 destinationVector;
    private float runningSpeed = 0;
    public bool shouldRun = false;
    private GameObject currentWaypoint;
    private Quaternion lookQuaternion;
    private Quaternion startQuaternion;
    private int waypointIndex;
    private float turningNormalizer;
    /// <summary>
    /// Scales both the target speed and the acceleration in Update.
    /// </summary>
    private float speedMultiplier = 1;
    private List<GameObject> runningWaypoints = new List<GameObject>();
    private bool isWaitingForAction = false;
    private BunnyAnimation animationControl;
    private float effectiveNextWaypointDistance;
    /// <summary>
    /// Upper bound on the run animation speed: 1.8 normally and 3 while a boost is active.
    /// </summary>
    private float animationClampMax = 1.8f;

    public BunnyRunningPath runningPath;
    public Waypoint currentWaypointScript;
    public float animationSpeed;
    public SO_Boss bossSO;

    private SO_Vehicle m_VehicleData= null;
    public SO_Vehicle vehicleData
    {
        get { return m_VehicleData; }
        set { m_VehicleData = value; }
    }

    void Start()
    {
        animationControl = GetComponent<BunnyAnimation>();
        
        runningSpeedMax = normalMaxSpeed;

        accelerationSpeed = normalAcceleration;
        // Walks every descendant, including this object; the last one named FrontCube wins, and if
        // there is none the inspector value is kept.
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            if (child.name == "FrontCube")
            {
                frontCube = child;
            }
        }

        if (isAIBunny)
        {
            // Only the player keeps the Player tag, so FindWithTag("Player") finds the player
            // bunny and not an AI one.
            transform.tag = "Untagged";

            // error handling - Run without the AI bunny script. Also give the bunny a new name.
            if (GetComponent<AIBunny>() == null)
            {
                Debug.LogError("AI Bunny requires the AI bunny script to be added and configured to work!");
                transform.name = transform.name + ": Missing AI script";
                // Pauses the editor so the missing-script error is noticed.
                Debug.Break();
            }

            if (GetComponent<AudioListener>() != null)
            {
                Object.Destroy(GetComponent<AudioListener>());
            }
        }
        else
        {
			transform.tag = "Player";
			transform.name = "Player Bunny";
        }

        // create an empty item, in case there wasn't a vehicle item attached
        if (vehicleData == null)
        {
			// Fallback asset so the reads of blend times and the fence multiplier in this class
			// never dereference null; its fields hold the SO_Vehicle defaults.
			vehicleData = ScriptableObject.CreateInstance<SO_Vehicle>(); 
        }
    }

    /// <summary>
    /// Looks up the boost asset whose name equals the enum name (First throws if there is none),
    /// plays the carrot particles, applies the boost values, waits, then restores the normal
    /// values. The restore only runs if the coroutine is not stopped first.
    /// </summary>
    IEnumerator CarrotBoost(BoostType p_BoostType)
    {
        var _tempBoost = boostsContainer.First(x => x.name == p_BoostType.ToString());
        var _boostDuration = _tempBoost.boostDuration;
        var _boostMaxSpeed = _tempBoost.boostMaxSpeed;
        var _boostAcceleration = _tempBoost.boostAcceleration;

        foreach (var ps in GetComponentsInChildren<ParticleSystem>())
        {
            if (ps.name == "CarrotParticleEffect")
            {
                ps.Play();
            }
        }

        isBoostActive = true;
        animationClampMax = 3f;
        runningSpeedMax = _boostMaxSpeed;
        accelerationSpeed = _boostAcceleration;
        yield return new WaitForSeconds(_boostDuration);
        runningSpeedMax = normalMaxSpeed;
        accelerationSpeed = normalAcceleration;
        isBoostActive = false;
        animationClampMax = 1.8f;
    }

    public void StartSpeedBoosting(BoostType p_BoostType)
    {
        // This is to prevent multiple speed boost power ups at the same time. Happens e.g. when a Carrot
        // is collect while the speed boost powerup is activated.
        if (isBoostActive)
        {
            // stop the old coroutine to avoid fighting issues
            StopCoroutine("CarrotBoost");
        }
        // Both calls use the string form because StopCoroutine by name only stops coroutines
        // started by name; the new coroutine does the final restore.
        StartCoroutine("CarrotBoost", p_BoostType);
    }

    void Update()
    {
        if (shouldRun)
        {
            // Animation speed is a tenth of the running speed; for example, 25 gives 2.5, which is
            // clamped to 1.8 normally but kept during a boost.
            animationSpeed = runningSpeed * 0.1f;
            animationSpeed = Mathf.Clamp(animationSpeed, 0f, animationClampMax);
            animationControl.animator["runwithsound"].speed = animationSpeed;

            // Crossfades from the fence animation into the leap once less than the blend time is
            // left; for example, with length 1.0 and blend 0.2 this fires at time 0.8 or later.
            if (animationControl.animator.IsPlaying(BunnyAnimations.Fence.ToString().ToLower()) &&
                !animationControl.animator.IsPlaying(BunnyAnimations.Leap.ToString().ToLower()) &&
                animationControl.animator[BunnyAnimations.Fence.ToString().ToLower()].time >= animationControl.animator[BunnyAnimations.Fence.ToString().ToLower()].length - vehicleData.bunnyRunBlendTime)
            {
                animationControl.PlayAnimation(BunnyAnimations.Leap, vehicleData.bunnyRunBlendTime);
            }

            // Restarts the leap loop when nothing is playing or when idle is playing without the
            // leap.
            if (!animationControl.animator.isPlaying ||
                (animationControl.animator.IsPlaying("idle") && !animationControl.animator.IsPlaying(BunnyAnimations.Leap.ToString().ToLower()))
                )
            {
                animationControl.PlayAnimation(BunnyAnimations.Leap, vehicleData.bunnyRunBlendTime);
            }

            if (transform.position.y < 0)
            {
                // Lifts the bunny back to height 0 by adding the negative y.
                transform.position += new Vector3(0, -transform.position.y, 0);
            }

            // Quaternion for turning bunny to the correct position.
            Vector3 _waypointPosition = currentWaypointScript.GetWaypointPosition(runningPath);
            // The target is the waypoint's position for this bunny's runningPath, so bunnies
            // sharing waypoints run in separate lanes.
            destinationVector = _waypointPosition - transform.position;
            lookQuaternion = Quaternion.LookRotation(destinationVector, new Vector3(0, 1, 0));

            // If the dot relation between the current and 'future' bunny rotation is negative, they are
            // facing away from each other, causing weird turning problems. Inverting fixes this.
            if (Quaternion.Dot(lookQuaternion, startQuaternion) < 0)
            {
                // q and -q describe the same rotation, so negating every component changes only
                // the path Slerp takes.
                lookQuaternion.Set(-lookQuaternion.x, -lookQuaternion.y, -lookQuaternion.z, -lookQuaternion.w);
            }

            // Calculate running speed
            float _maximumAllowedRunningSpeed = float.MaxValue;

            // For AI bunnies, slow them down when they're near a "wait" waypoint
            if (IsAIBunny() && currentWaypoint != null && currentWaypoint.GetComponent<Waypoint>().waypointEvent == WaypointEvent.WaitUntilAction)
            {
                if (Vector3.Distance(transform.position, _waypointPosition) < 2f)
                {
                    // Within 2 units of a wait waypoint, the cap shrinks with distance/2, clamped
                    // to 0.1..1. For example, a max of 20 at 0.5 units gives 5, and at 0.1 units
                    // gives 2. This cap ignores speedMultiplier.
                    _maximumAllowedRunningSpeed = runningSpeedMax * Mathf.Clamp(Vector3.Distance(transform.position, _waypointPosition) / 2f, 0.1f, 1f);
                }
            }

            // Speed moves toward max*multiplier in steps of accel*multiplier*deltaTime. For
            // example, accel 10 at 50 fps gives 0.2 per frame, so it can pass the target by one
            // step and then be pulled back.
            if (runningSpeed < (runningSpeedMax * speedMultiplier))
            {
                runningSpeed += (accelerationSpeed * speedMultiplier * Time.deltaTime);
            }
            else if (runningSpeed > (runningSpeedMax * speedMultiplier))
            {
                runningSpeed -= (accelerationSpeed * speedMultiplier * Time.deltaTime);
            }

            runningSpeed = Mathf.Min(runningSpeed, _maximumAllowedRunningSpeed);
            
            if (destinationVector != Vector3.zero)
            {
                // World-space movement is runningSpeed/10 units per second along the direction to
                // the target; for example, speed 20 moves 2 units per second.
                transform.Translate(
                    destinationVector.normalized * runningSpeed / 10 * Time.deltaTime, Space.World
                    );
            }

            // Turn bunny to move towards destination			
            turningNormalizer += Time.deltaTime;
            // The slerp factor grows with the time since the last target change; Slerp clamps it
            // at 1, after which the bunny faces the target exactly.
            transform.rotation = Quaternion.Slerp(startQuaternion, lookQuaternion, turningNormalizer * (turningSpeed / 10f));

            // Check if currentWaypoint is reached or action waypoint entered.
            if (Vector3.Distance(transform.position, _waypointPosition) < effectiveNextWaypointDistance)
            {
                // The Waypoint decides what happens on arrival; ChangeWaypoint carries it out and
                // usually resets the target.
                var _newWaypointEvent = currentWaypoint.GetComponent<Waypoint>().WaypointReached(this.gameObject);
                ChangeWaypoint(_newWaypointEvent);
            }
        }
        else if (animationControl.animator.isPlaying == false && currentWaypoint != null)
        {
            // While stopped, running resumes toward runningWaypoints[waypointIndex] once the
            // animator has nothing playing and a target exists.
            StartRunning();
        }
    }

    public void SetWaypoints(List<GameObject> p_Waypoints)
    {
        // Appends rather than replaces, then places the bunny at the first waypoint's position in
        // its lane; an empty list throws.
        runningWaypoints.AddRange(p_Waypoints);

        // In case of multiple paths, we need to start at the specific path's starting point.
        Vector3 _waypointPosition = runningWaypoints[0].GetComponent<Waypoint>().GetWaypointPosition(runningPath);
        transform.position = _waypointPosition;
    }

    public void StartRunning(GameObject p_TargetWaypoint = null)
    {
        isWaitingForAction = false;
        shouldRun = true;

        // In case of custom target waypoint (stop and wait) set it, otherwise the next waypoint.
        if (p_TargetWaypoint == null)
        {
            // With no explicit target, the bunny heads for the waypoint at the current index.
            SetCurrentWaypoint(runningWaypoints[waypointIndex]);
        }
        else
        {
            SetCurrentWaypoint(p_TargetWaypoint);
        }
    }

    public void StopRunning(bool p_ShouldWaitForAction)
    {
        shouldRun = false;
        // Speed is zeroed, so running always starts again from rest.
        runningSpeed = 0;

        if (p_ShouldWaitForAction)
        {
            isWaitingForAction = true;
        }
    }

    public void SetSpeedMultiplier(float p_value)
    {
        speedMultiplier = p_value;
    }

    public bool ShouldWaitForAction()
    {
        return isWaitingForAction;
    }

    /// <summary>
    /// Returns a point p_Distance further along the waypoint chain from p_FromPoint. The track runs
    /// toward -z, so each z test is negated. With two or fewer waypoints, it returns a straight
    /// step along -z.
    /// </summary>
    public Vector3 GetPointOnPath(float p_Distance, Vector3 p_FromPoint)
    {
        if (runningWaypoints.Count <= 2)
        {
            // not yet initialized, use dead reckoning
            return p_FromPoint + new Vector3(0, 0, -p_Distance);
        }

        int _lastWaypointIndex = runningWaypoints.Count - 1;
        int _waypointIndex = (currentWaypoint != null) ? Mathf.Min(runningWaypoints.IndexOf(currentWaypoint), _lastWaypointIndex - 1) : 0;

        // Steps back while the start waypoint lies further along the track than the query point,
        // so the segment [i, i+1] brackets it.
        while (_waypointIndex > 0 && -runningWaypoints[_waypointIndex].transform.position.z > -p_FromPoint.z)
        {
            _waypointIndex--;
        }

        // Steps forward while the segment's end is still behind the query point, stopping at the
        // second-to-last waypoint.
        while (_waypointIndex + 1 < _lastWaypointIndex && -runningWaypoints[_waypointIndex + 1].transform.position.z < -p_FromPoint.z)
        {
            _waypointIndex++;
        }

        float _splineLength = (runningWaypoints[_waypointIndex + 1].transform.position - runningWaypoints[_waypointIndex].transform.position).magnitude;
        // What is left of the distance after reaching the segment end; while it is positive, it is
        // spent on later segments.
        float _interpolatedDistance = p_Distance - (runningWaypoints[_waypointIndex + 1].transform.position - p_FromPoint).magnitude;
        while (_interpolatedDistance > 0 && _waypointIndex + 1 < _lastWaypointIndex)
        {
            _waypointIndex++;
            _splineLength = (runningWaypoints[_waypointIndex + 1].transform.position - runningWaypoints[_waypointIndex].transform.position).magnitude;
            _interpolatedDistance -= _splineLength;
        }

        // A negative remainder d lies d units before a segment end, so t = 1 + d/length. For
        // example, a 10-unit segment with -4 left gives 0.6. Clamping stops at the path end.
        float _interpolationValue = Mathf.Clamp01(1 + (_interpolatedDistance / _splineLength));

        // Neighbouring waypoints, clamped to the ends of the list, are passed as the outer spline
        // control points.
        Vector3 _previousPoint = runningWaypoints[Mathf.Max(_waypointIndex - 1, 0)].transform.position;
        Vector3 _startPoint = runningWaypoints[_waypointIndex].transform.position;
        Vector3 _endPoint = runningWaypoints[_waypointIndex + 1].transform.position;
        Vector3 _nextPoint = runningWaypoints[Mathf.Min(_waypointIndex + 2, _lastWaypointIndex)].transform.position;

        Vector3 _retval = MathExtensions.GetSplinePoint(
            _interpolationValue,
            ref _previousPoint,
            ref _startPoint,
            ref _endPoint,
            ref _nextPoint,
            true
        );

        // Keeps the caller's height and uses the spline only for x and z.
        _retval.y = p_FromPoint.y;
        return _retval;
    }

    public bool IsAIBunny()
    {
        return isAIBunny;
    }

    /// <summary>
    /// Advances waypointIndex according to the event, then targets the waypoint at the new index.
    /// </summary>
    void SetNewWaypoint(WaypointEvent p_WaypointEvent)
    {
        SearchNextWaypoint(p_WaypointEvent);
        SetCurrentWaypoint(runningWaypoints[waypointIndex]);
    }

    void SetCurrentWaypoint(GameObject p_TargetWaypoint)
    {
        if(currentWaypoint != null && !IsAIBunny())
        {
            // For the player, clears the fence choice stored on the waypoint being left, so it
            // applies to a single pass.
            currentWaypoint.GetComponent<Waypoint>().waypointEventPlayerAction = null;
        }

        currentWaypoint = p_TargetWaypoint;
        // This is set before SetEffectiveWaypointDistance, which reads currentWaypointScript;
        // resetting startQuaternion and turningNormalizer restarts the turn from the present
        // heading.
        currentWaypointScript = currentWaypoint.GetComponent<Waypoint>();
        startQuaternion = transform.rotation;
        turningNormalizer = 0;
        SetEffectiveWaypointDistance();
    }

    public Waypoint GetCurrentWaypoint()
    {
        return (currentWaypoint != null) ? currentWaypoint.GetComponent<Waypoint>() : null;
    }

    public GameObject GetNextWaypoint()
    {
        // Past the end, this returns the last waypoint; an empty list throws.
        if (waypointIndex + 1 < runningWaypoints.Count)
        {
            return runningWaypoints[waypointIndex + 1];
        }
        else
        {
            return runningWaypoints[runningWaypoints.Count - 1];
        }
    }

    void SetEffectiveWaypointDistance()
    {
        if (currentWaypointScript.waypointEvent == WaypointEvent.JumpOverFence)
        {
            // Fence targets get a larger radius; for example, 1 × 2 × 1.5 gives 3 units.
            effectiveNextWaypointDistance = nextWaypointDistance * fenceDistanceMultiplier * vehicleData.bunnyFenceDistanceMultiplier;
        }
        else
        {
            effectiveNextWaypointDistance = nextWaypointDistance;
        }
    }

    public void FenceWaypoint(GameObject p_Waypoint)
    {
        // Restarts the turn and the leap, then runs straight to the given fence waypoint without
        // changing waypointIndex.
        startQuaternion = transform.rotation;
        turningNormalizer = 0;
        transform.GetComponent<BunnyAnimation>().PlayAnimation(BunnyAnimations.Leap, vehicleData.bunnyRunBlendTime);
        StartRunning(p_Waypoint);
    }

    public void LastWaypointReached()
    {
		if (!isAIBunny) {
			// The player's finish also switches the camera; both player and AI finishes are
			// reported to LevelStatus.
			Camera.main.GetComponent<BunnyCamera>().ActivateCameraState(CameraStates.Player_Won, false);
			LevelStatus.Instance.RaceFinished (gameObject);
		} else {
			LevelStatus.Instance.RaceFinished (gameObject);
		}
		
        StopRunning(false);
    }

    void ChangeWaypoint(WaypointEvent p_WaypointEvent)
    {
        switch (p_WaypointEvent)
        {
            case WaypointEvent.JumpOverFence:
                // The fence animation uses the jump blend time; Update later crossfades it into
                // the leap.
                transform.GetComponent<BunnyAnimation>().PlayAnimation(BunnyAnimations.Fence, vehicleData.bunnyJumpBlendTime);

                // Play jump sound
				if ( !IsAIBunny() )
				{
					Framework.SoundManager.Play("Hop");
				}

                // The fence search skips waypoints the bunny has already passed.
                SetNewWaypoint(p_WaypointEvent);
                break;
            case WaypointEvent.LastWaypoint:
                LastWaypointReached();
                break;
            case WaypointEvent.NextWaypoint:
                SetNewWaypoint(p_WaypointEvent);
                break;
            case WaypointEvent.ReturnToPrevious:
                // After stopping, Update resumes running once the animator is idle.
                StopRunning(false);
                SetNewWaypoint(p_WaypointEvent);
                break;
            case WaypointEvent.WaitUntilAction:
                // AI bunnies wait. The player continues at once to a fence chosen earlier through
                // SetupActionWaypoint, and otherwise waits.
                if (IsAIBunny())
                {
                    StopRunning(true);
                }
                else if (currentWaypoint.GetComponent<Waypoint>().waypointEventPlayerAction != null)
                {
                    FenceWaypoint(currentWaypoint.GetComponent<Waypoint>().waypointEventPlayerAction);
                }
                else
                {
                    StopRunning(true);
                }
                break;
            default:
                Debug.LogError("Waypoint #: " + waypointIndex + ": waypointEvent is not properly set");
                break;
        }
    }

    /// <summary>
    /// Returns false while the bunny is already heading over a fence, when no wait waypoint
    /// precedes the fence, or when that wait waypoint already holds a fence. Otherwise it stores
    /// the fence on the wait waypoint and acts on it. Requires a current waypoint.
    /// </summary>
    public bool SetupActionWaypoint(Waypoint p_TargetFenceWaypoint)
    {
        Waypoint _actionWaypoint = SearchActionWaypoint(p_TargetFenceWaypoint);

        // Already jumping over a fence
        if (currentWaypoint.GetComponent<Waypoint>().waypointState == WaypointState.Fence &&
            currentWaypoint.GetComponent<Waypoint>().waypointEvent == WaypointEvent.JumpOverFence)
        {
            return false;
        }

        if (_actionWaypoint == null)
        {
            Debug.Log("Failed to find 'action' waypoint.", p_TargetFenceWaypoint);
            return false;
        }

        if (_actionWaypoint.waypointEventPlayerAction != null &&
            _actionWaypoint.waypointEventPlayerAction.GetComponent<Waypoint>().waypointEvent == WaypointEvent.JumpOverFence)
        {
            return false;
        }
        
        // store the reference to the next action to this waypoint, so we can continue when wait completes.
        _actionWaypoint.waypointEventPlayerAction = p_TargetFenceWaypoint.gameObject;

        FlushActionWaypoint(_actionWaypoint);

        return true;
    }

    /// <summary>
    /// If the bunny is already targeting that wait waypoint, it re-runs the waypoint's event, so
    /// the stored fence is taken without waiting for arrival. If it is heading over a fence, it is
    /// redirected to the wait waypoint first.
    /// </summary>
    void FlushActionWaypoint(Waypoint p_ActionWaypoint)
    {
        // clear the old action thats about to happen, the player must've changed his mind
        if (currentWaypoint == p_ActionWaypoint.gameObject && 
            currentWaypoint.GetComponent<Waypoint>().waypointEventPlayerAction != null)
        {
            ChangeWaypoint(currentWaypoint.GetComponent<Waypoint>().waypointEvent);
        }
        else if (currentWaypoint.GetComponent<Waypoint>().waypointState == WaypointState.Fence)
        {
            SetCurrentWaypoint(p_ActionWaypoint.gameObject);
            ChangeWaypoint(currentWaypoint.GetComponent<Waypoint>().waypointEvent);
        }
    }

    /// <summary>
    /// For fences, the index advances to the first waypoint not behind the bunny (z at or below the
    /// bunny's z). For a return, it stops one before that. For example, with the bunny at -10,
    /// waypoints 0, -5, -8, -12 and index 1, fence gives 3 and return gives 2. If every waypoint is
    /// behind the bunny, the index runs past the list and throws.
    /// </summary>
    void SearchNextWaypoint(WaypointEvent p_WaypointEvent)
    {
        switch (p_WaypointEvent)
        {
            case WaypointEvent.JumpOverFence:
                do
                {
                    waypointIndex++;
                } while (runningWaypoints[waypointIndex].transform.position.z > transform.position.z);
                break;
            case WaypointEvent.ReturnToPrevious:
                do
                {
                    waypointIndex++;
                } while (runningWaypoints[waypointIndex].transform.position.z > transform.position.z);
                waypointIndex--;
                break;
            case WaypointEvent.NextWaypoint:
                waypointIndex++;
                break;
            default:
                Debug.Log("Waypoint search bugging");
                break;
        }
    }

    Waypoint SearchActionWaypoint(Waypoint p_FenceWaypoint)
    {
        // Scans from the end of the list and takes the first waypoint with z above the fence's z;
        // only a WaitUntilAction waypoint is accepted.
        float _fenceWaypointZ = p_FenceWaypoint.transform.position.z;

        // Look backwards on the waypoint chain for the last waypoint ahead of the fence waypoint
        for (int i = runningWaypoints.Count - 1; i >= 0; i--)
        {
            if (runningWaypoints[i].transform.position.z > _fenceWaypointZ)
            {
                Waypoint _evaluatedWaypoint = runningWaypoints[i].GetComponent<Waypoint>();

                if (_evaluatedWaypoint.waypointEvent == WaypointEvent.WaitUntilAction)
                {
                    return _evaluatedWaypoint;
                }
                else
                {
                    // Found a waypoint ahead of, but it doesn't have wait state.
                    return null;
                }           
            }
        }

        return null;
    }
}
