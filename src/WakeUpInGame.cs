/*
 * Initializes the framework in game mode when this object awakes.
 */
using UnityEngine;

public class WakeUpInGame : MonoBehaviour {

    void Awake()
    {
        FrameworkSelector.InitFramework(FrameworkType.FrameworkBMR2, isGame: true);
    }
    
}
