using UnityEngine;

/// <summary>
/// Helpers over the engine's GameObject, Transform and Application.
/// </summary>
public static class EngineExtensions
{
	/// <summary>
	/// Depth-first search of the whole subtree below p_object, inactive objects included; null when
	/// no descendant has the name.
	/// </summary>
	public static GameObject FindChildRecursive(this GameObject p_object, string p_name)
	{
		Transform found = p_object.transform.FindChildRecursive(p_name);
		return found != null ? found.gameObject : null;
	}

	public static Transform FindChildRecursive(this Transform p_transform, string p_name)
	{
		foreach (Transform child in p_transform)
		{
			if (child.name == p_name)
				return child;
			Transform found = child.FindChildRecursive(p_name);
			if (found != null)
				return found;
		}
		return null;
	}

	public static void OpenURL(string p_url)
	{
		Application.OpenURL(p_url);
	}

	/// <summary>
	/// Singleton guard for Awake: when p_instance already holds another object, this one's
	/// GameObject is destroyed and false is returned; otherwise it is kept across scene loads.
	/// </summary>
	public static bool DontDestroyOnLoad(this MonoBehaviour p_behaviour, Object p_instance)
	{
		if (p_instance != null && p_instance != p_behaviour)
		{
			Object.Destroy(p_behaviour.gameObject);
			return false;
		}
		Object.DontDestroyOnLoad(p_behaviour.gameObject);
		return true;
	}
}
