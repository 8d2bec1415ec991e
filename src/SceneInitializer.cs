using UnityEngine;

/// <summary>
/// Initializes a single playable scene in the game. Attach this to a game object in the scene in the editor and
/// select the framework type and whether the scene is a minigame.
/// </summary>
public class SceneInitializer : MonoBehaviour
{
    public FrameworkType frameworkType;
    public bool isMiniGame;

    /// <summary>
    /// Initialize the framework manager in Awake() before anything else.
    /// </summary>
    void Awake()
	{	
	    // Init framework
        FrameworkSelector.InitFramework(frameworkType, isMiniGame);
	}
}
