using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flies the camera through camera paths (the children of each path, in order, or the path itself
/// when it has none) over a given time; stopping puts the camera back where the flight started.
/// </summary>
public class FlyCamera : MonoBehaviour {

	// Seconds a randomized flight spends on each path it picked.
	public float secondsPerPath = 4f;

	private List<Transform> points = new List<Transform>();
	private Vector3 startPosition;
	private Quaternion startRotation;
	private float duration;
	private float elapsed;
	private bool flying;

	public void StartRandomizedFlight(List<GameObject> p_Paths, int p_PathCount, List<GameObject> p_StartPaths, int p_StartPathCount, Vector3 p_Position, Quaternion p_Rotation)
	{
		List<Transform> _paths = new List<Transform>();
		PickRandom(p_StartPaths, p_StartPathCount, _paths);
		PickRandom(p_Paths, p_PathCount, _paths);
		StartFlight(_paths.ToArray(), p_Position, p_Rotation, secondsPerPath * _paths.Count);
	}

	public void StartFlight(Transform[] p_Paths, Vector3 p_Position, Quaternion p_Rotation, float p_Duration)
	{
		points.Clear();
		foreach (Transform _path in p_Paths)
		{
			if (_path.childCount == 0)
				points.Add(_path);
			foreach (Transform _point in _path)
				points.Add(_point);
		}

		startPosition = p_Position;
		startRotation = p_Rotation;
		duration = p_Duration;
		elapsed = 0f;
		flying = true;
		PlaceCamera(0f);
	}

	public bool FlightFinished()
	{
		return !flying || elapsed >= duration;
	}

	public void StopFlight()
	{
		flying = false;
		transform.position = startPosition;
		transform.rotation = startRotation;
	}

	void Update()
	{
		if (!flying)
			return;

		elapsed = Mathf.Min(elapsed + Time.deltaTime, duration);
		PlaceCamera(duration > 0f ? elapsed / duration : 1f);
	}

	// Puts the camera p_Progress (0..1) of the way along the points, evenly timed between them.
	private void PlaceCamera(float p_Progress)
	{
		if (points.Count == 0)
			return;

		float _along = p_Progress * (points.Count - 1);
		int _from = Mathf.Clamp((int)_along, 0, Mathf.Max(points.Count - 2, 0));
		int _to = Mathf.Min(_from + 1, points.Count - 1);
		float _t = _along - _from;
		transform.position = Vector3.Lerp(points[_from].position, points[_to].position, _t);
		transform.rotation = Quaternion.Slerp(points[_from].rotation, points[_to].rotation, _t);
	}

	// Adds up to p_Count different paths, picked at random, to p_Into.
	private static void PickRandom(List<GameObject> p_From, int p_Count, List<Transform> p_Into)
	{
		List<GameObject> _left = new List<GameObject>(p_From);
		for (int i = 0; i < p_Count && _left.Count > 0; i++)
		{
			int _index = Random.Range(0, _left.Count);
			p_Into.Add(_left[_index].transform);
			_left.RemoveAt(_index);
		}
	}
}
