using UnityEngine;

/// <summary>
/// Keeps a shadow under its target, at the shadow's own height.
/// </summary>
public class ShadowPositioner : MonoBehaviour {

	private Transform target;

	public void SetTarget(Transform p_Target)
	{
		target = p_Target;
	}

	void LateUpdate()
	{
		if (target == null)
			return;

		Vector3 _position = target.position;
		_position.y = transform.position.y;
		transform.position = _position;
	}
}
