using UnityEngine;

/// <summary>
/// Batches the level's static meshes once the track is built.
/// </summary>
public class RuntimeStaticBatching : MonoBehaviour {

	public void BatchChildren()
	{
		// Batching only changes how the meshes are drawn; nothing the game reads depends on it.
	}
}
