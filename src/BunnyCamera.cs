/*
 * Moves a camera around the object tagged Player using yaw, pitch and distance. A coroutine
 * started in Start eases each value toward its target every frame. Yaw follows the player's path,
 * and the turning speed changes by at most one unit per step. LateUpdate converts the current
 * values into a position and a look rotation. ActivateCameraState loads targets from a per-state
 * angle asset, or loads a delta offset that fades out over a set time, and can snap the camera
 * into place at once.
 */
using UnityEngine;
using System.Collections;

public enum CameraAngles
{
	ANGLE_UNINITIALIZED,
	FRONT=1,
	LEFT,
	RIGHT,
	BEHIND,
	FURTHEST,
	Auto,
	/// <summary>
	/// Center equals FRONT, so ChangeCameraAngle treats it as the front angle. FURTHEST and Auto
	/// match no case there and leave the yaw unchanged.
	/// </summary>
	Center = FRONT
}

public enum CameraElevations
{
	ELEVATION_UNINITIALIZED,
	DEFAULT=1,
	HIGH,
	LOW,
	Auto,
	/// <summary>
	/// Normal equals DEFAULT, giving the 33 degree pitch in ChangeCameraElevation. Auto is ignored
	/// there.
	/// </summary>
	Normal = DEFAULT
}

public enum CameraStates
{
	CAMERA_STATE_UNINITIALIZED,
	INTRO,
	RACE,
	FINISH,
	StartRoll = INTRO,
	Player_Won = FINISH
}

public class BunnyCamera : MonoBehaviour {

	public float targetCameraDistance;
	public float cameraDistance;

	private float targetCameraYaw;
	public float cameraHeightPitch;
	public float cameraYaw;

	private float targetCameraHeightPitch;

	public float targetCameraDistanceSpeed;
	public float targetCameraRotateSpeed;

	public float targetCameraMovementSpeed = 25;
	public float targetCameraYoffset;

	public CameraStates cameraState;

	/// <summary>
	/// Runs from 1 down to 0 over deltaCameraTime seconds while a delta angle fades. At 0, no delta
	/// offset is applied.
	/// </summary>
	public float deltaCameraFactor;
	public float deltaCameraPitch;
	public float deltaCameraDistance;
	public float deltaCameraYaw;
	private float deltaCameraHeight;

	public float deltaCameraTime = 0.5f;

	public SO_CameraAngle raceCamera;
	public SO_CameraAngle introCamera;
	public SO_CameraAngle finishCamera;
	public bool isWaypointCameraActive;

	Vector3 directionVector;
	Vector3 normalizedDirectionVector;
	private Vector3 heightVector;

	public float maxYaw = 180;

	private float offsetYaw;
	private GameObject targetObject;

	bool debugCamera = false;

	private float currentTurnSpeed;
	private float targetTurnSpeed;

	// Use this for initialization
	void  Start ()
	{
		targetObject = GameObject.FindWithTag("Player");
		StartCoroutine("CameraPositionAdjuster");
	}

	public void RaceCamera()
	{
	}

	public void ActivateCameraState(CameraStates p_CameraState, bool p_Instantly = false)
	{
		SO_CameraAngle _angle = null;

		switch (p_CameraState)
		{
			case CameraStates.INTRO:
				_angle = introCamera;
				break;
			case CameraStates.RACE:
				_angle = raceCamera;
				break;
			case CameraStates.FINISH:
				_angle = finishCamera;
				break;
			default:
				Debug.LogError("No camera angle given!");
				break;
		}

		cameraState = p_CameraState;

		if (_angle.cameraIsDelta)
		{
			deltaCameraPitch = _angle.targetYOffset;
			deltaCameraDistance = _angle.cameraDistance;
			deltaCameraYaw = _angle.cameraYaw;
			deltaCameraHeight = _angle.cameraHeight;
			// A zero duration sets the factor to 0, so the delta offset never shows and LateUpdate
			// never divides by that zero time.
			deltaCameraFactor = _angle.cameraDeltaTime > 0f ? 1f : 0f;
			deltaCameraTime = _angle.cameraDeltaTime;
		}
		else
		{
			targetCameraYoffset = _angle.targetYOffset;
			targetCameraRotateSpeed = _angle.cameraRotateSpeed;
			targetCameraDistanceSpeed = _angle.cameraDistanceSpeed;
			targetCameraDistance = _angle.cameraDistance;
			targetCameraYaw = _angle.cameraYaw;
			targetCameraHeightPitch = _angle.cameraHeight;
			targetCameraMovementSpeed = _angle.cameraSpeed;

			if (p_Instantly)
			{
				// SetTargetYaw may replace the asset's yaw with the path-based yaw before the
				// current values jump to their targets. The placement is then computed immediately
				// instead of being eased in.
				SetTargetYaw();
				cameraHeightPitch = targetCameraHeightPitch;
				cameraYaw = targetCameraYaw;
				cameraDistance = targetCameraDistance;

				Vector3 _targetPosition;
				Quaternion _targetRotation;
				GetTargetPlacement(out _targetPosition, out _targetRotation);

				Vector3 _position;
				Quaternion _rotation;
				GetDeltaCameraPlacement(ref _targetPosition, ref _targetRotation, out _position, out _rotation);

				transform.position = _position;
				transform.rotation = _rotation;
			}
		}
	}

	void LateUpdate()
	{
		if (deltaCameraFactor > 0f)
		{
			// With deltaCameraTime 0.5 at 60 frames per second, the factor drops about 0.033 per
			// frame and reaches 0 after about 30 frames.
			deltaCameraFactor -= Time.deltaTime / deltaCameraTime;

			if (deltaCameraFactor <= 0f)
			{
				deltaCameraFactor = 0f;
			}
		}

		Vector3 _targetPosition;
		Quaternion _targetRotation;
		GetTargetPlacement(out _targetPosition, out _targetRotation);

		Vector3 _position;
		Quaternion _rotation;
		GetDeltaCameraPlacement(ref _targetPosition, ref _targetRotation, out _position, out _rotation);

		transform.position = _position;
		transform.rotation = _rotation;
	}

	public void ChangeCameraAngle( CameraAngles p_CameraAngle )
	{
		switch (p_CameraAngle)
		{
			case CameraAngles.FRONT:
				targetCameraYaw = 0.0f;
				break;
			case CameraAngles.RIGHT:
				// Each coroutine step runs SetTargetYaw, which overwrites targetCameraYaw whenever
				// the path point differs from the player position. These values therefore hold
				// only while that is not the case.
				targetCameraYaw = -20.0f;
				break;
			case CameraAngles.LEFT:
				targetCameraYaw = 20.0f;
				break;
			case CameraAngles.BEHIND:
				targetCameraYaw = 180.0f;
				break;
			default:
				break;
		}
	}

	public void ChangeCameraElevation( CameraElevations p_CameraElevation)
	{
		switch (p_CameraElevation)
		{
			case CameraElevations.DEFAULT:
				targetCameraHeightPitch = 33.0f;
				break;
			case CameraElevations.LOW:
				targetCameraHeightPitch = 0.0f;
				break;
			case CameraElevations.HIGH:
				targetCameraHeightPitch = 46.0f;
				break;
			default:
				break;
		}
	}

	IEnumerator CameraPositionAdjuster()
	{
		while (true)
		{
			SetTargetYaw();

			//Turning speed fthrough accelerations
			targetTurnSpeed = Mathf.Abs(cameraYaw - targetCameraYaw) * targetCameraRotateSpeed / 100f;

			// Target turn speed scales with the yaw gap: a 90 degree gap with rotate speed 200
			// gives 180. The current speed moves toward the target by 1 per step and snaps to it
			// once within 1.
			if (Mathf.Abs(targetTurnSpeed - currentTurnSpeed) < 1.0f)
			{
				currentTurnSpeed = targetTurnSpeed;
			}
			else if (targetTurnSpeed < currentTurnSpeed)
			{
				currentTurnSpeed -= 1.0f;
			}
			else if (targetTurnSpeed > currentTurnSpeed)
			{
				currentTurnSpeed += 1.0f;
			}

			// XY Rotations
			float _requiredYawChange = MathExtensions.NormalizeAngle(targetCameraYaw - cameraYaw);
			// Yaw moves by the normalized gap but no more than speed times frame time. For
			// example, speed 180 and 0.02 s allow 3.6 degrees.
			float _yawIncrementAmount = currentTurnSpeed *Time.deltaTime;
			cameraYaw += Mathf.Clamp(_requiredYawChange, -_yawIncrementAmount, _yawIncrementAmount);

			float _requiredHeightChange = targetCameraHeightPitch - cameraHeightPitch;
			float _heightIncrementAmount = targetCameraMovementSpeed * Time.deltaTime;
			cameraHeightPitch += Mathf.Clamp(_requiredHeightChange, -_heightIncrementAmount, _heightIncrementAmount);

			// Z Position
			float _requiredCameraDistance = targetCameraDistance - cameraDistance;

			// Distance speed is divided by 10, so speed 50 at 0.02 s moves the camera at most 0.1
			// units per frame.
			float _cameraIncrementAmount = targetCameraDistanceSpeed * Time.deltaTime / 10;
			cameraDistance += Mathf.Clamp(_requiredCameraDistance, -_cameraIncrementAmount, _cameraIncrementAmount);

			// Yielding null resumes the coroutine after the next Update, so the eased values are
			// fresh when LateUpdate reads them.
			yield return null;
		}
	}

	// NEW CAMERA

	private void SetTargetYaw()
	{
		// If the returned path point equals the player position, there is no direction, and the
		// previous target yaw is kept.
		Vector3 _targetGroundPosition = targetObject.GetComponent<BunnyRun>().GetPointOnPath(6f, targetObject.transform.position);
		if (_targetGroundPosition != targetObject.transform.position)
		{
			float _angle = MathExtensions.NormalizeAngle(Quaternion.LookRotation(-(_targetGroundPosition - targetObject.transform.position)).eulerAngles.y);
			// The look yaw from the path point toward the player is negated, limited to plus or
			// minus maxYaw, and shifted by 180 degrees.
			targetCameraYaw = (Mathf.Clamp(-_angle, -maxYaw, maxYaw) + 180.0f);
		}
	}

	private void GetTargetPlacement(out Vector3 p_targetPosition, out Quaternion p_targetRotation)
	{
		// Adding 90 means yaw 0 gives planar angle 90, where cos is 0 and sin is 1. With offsetYaw
		// at 0, the offset then points along +Z.
		float _planarAngle = cameraYaw + 90f;

		Vector3 _offsetVector = new Vector3 (Mathf.Cos(Mathf.Deg2Rad * offsetYaw) * Mathf.Cos (Mathf.Deg2Rad * _planarAngle), Mathf.Sin(Mathf.Deg2Rad * offsetYaw) * Mathf.Cos(Mathf.Deg2Rad *_planarAngle), Mathf.Sin(Mathf.Deg2Rad * _planarAngle));

		cameraHeightPitch = Mathf.Clamp(cameraHeightPitch, -90, 90);

		// Only the y component, sin of minus the pitch, is used below. Pitch 33 gives about -0.54,
		// so at yaw 0 the unnormalized direction is (0, -0.54, 1).
		heightVector = new Vector3(0, Mathf.Sin(-1f * cameraHeightPitch * Mathf.Deg2Rad), Mathf.Cos(-1f * Mathf.Deg2Rad * cameraHeightPitch));

		directionVector = new Vector3(_offsetVector.x, _offsetVector.y + heightVector.y, _offsetVector.z);

		normalizedDirectionVector = directionVector.normalized;

		Vector3 _targetWorldPosition = targetObject.transform.position;

		// The camera sits cameraDistance along the unit direction from the player. The aim point
		// is raised by a tenth of targetCameraYoffset only afterwards, so that offset tilts the
		// view without moving the camera.
		p_targetPosition = _targetWorldPosition + (normalizedDirectionVector * cameraDistance);

		_targetWorldPosition.y += targetCameraYoffset / 10f;

		p_targetRotation = Quaternion.LookRotation(_targetWorldPosition - p_targetPosition);
	}

	private void GetDeltaCameraPlacement(ref Vector3 p_position, ref Quaternion p_rotation, out Vector3 p_offsettedPosition, out Quaternion p_offsettedRotation)
	{
		if (deltaCameraFactor <= 0f)
		{
			p_offsettedPosition = p_position;
			p_offsettedRotation = p_rotation;
		}
		else
		{
			// This is a cosine ease: factor 1 gives 1, factor 0.5 gives 0.5 and factor 0 gives 0,
			// so the delta starts at full strength and fades out smoothly.
			float _factor = Mathf.Cos(((1 - deltaCameraFactor) * Mathf.PI)) * 0.5f + 0.5f;

			Vector3 _targetPosition = targetObject.transform.position;

			// The player-to-camera offset is rotated by the scaled pitch, height and negated yaw,
			// and lengthened by the scaled delta distance. The rotation uses the same pitch and
			// yaw but not the height term.
			p_offsettedPosition = _targetPosition + Quaternion.Euler(-deltaCameraHeight * _factor +  deltaCameraPitch * _factor, - deltaCameraYaw * _factor, 0f) * ((p_position - _targetPosition).normalized) * ((p_position - _targetPosition).magnitude + (deltaCameraDistance * _factor));
			p_offsettedRotation = Quaternion.Euler(deltaCameraPitch * _factor, - deltaCameraYaw * _factor, 0f) * p_rotation;
		}
	}
}
