/*
 * Plays movement sounds for the player bunny, choosing them from the selected vehicle, the level
 * theme and the current waypoint's surface. Both methods read the BunnyRun component from the
 * parent, which Start sets, and do nothing for AI bunnies or when there is no current waypoint.
 * StepSound sends one-shot sound names to the SoundManager. RepeatSound keeps one looping
 * AudioSource on this object, added on first use, playing the vehicle's clip at the requested
 * pitch.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound when the bunny moves, depending on the bunny type and the current waypoint surface type.
/// </summary>
public class BunnyStepSound : MonoBehaviour {
    BunnyRun bunnyRun;
    AudioSource loopingSoundSource;

    /// <summary>
    /// Maps surfaces to sound names for the bicycle; road is handled separately because of the
    /// polar theme.
    /// </summary>
    Dictionary<WaypointSurface, string> surfaceMapping = new Dictionary<WaypointSurface, string>();

	void Start () {
        // The parent must carry BunnyRun; otherwise both sound methods return early.
        this.bunnyRun = transform.parent.GetComponent<BunnyRun>();

        // Mapping to determine which steps sounds to play
        this.surfaceMapping.Add(WaypointSurface.RoadSurface, "RunningRoad");
        this.surfaceMapping.Add(WaypointSurface.SnowSurface, "RunningSnow");
        this.surfaceMapping.Add(WaypointSurface.WaterSurface, "RunningWater");
        this.surfaceMapping.Add(WaypointSurface.WoodSurface, "RunningWood");
	}
    
    /// <summary>
    /// Sends a sound event to the sound manager if the bunny is on the ground and the running surface is known. There
    /// are different implementations for different vehicle types.
    /// </summary>
    void StepSound()
    {
        if (this.bunnyRun == null || this.bunnyRun.IsAIBunny() || this.bunnyRun.GetCurrentWaypoint() == null)
        {
            return;
        }

        CharacterModels _vehicleModel = Framework.SaveDataManager.CurrentProfile.BunnyVehicleID;
        LevelTheme _theme = (LevelTheme)Framework.ThemeManager.CurrentTheme;
        WaypointSurface _currentSurface = this.bunnyRun.GetCurrentWaypoint().waypointSurface;

        // Vehicles not listed here play no step sound.
        switch (_vehicleModel)
        {
            case CharacterModels.BMV2_Rabbit_Bicycle:
                // Road surface sounds like snow in the polar theme
                if (_currentSurface == WaypointSurface.RoadSurface)
                {
                    if (_theme == LevelTheme.PolarHeroes)
                    {
                        Framework.SoundManager.Play("RunningSnow");
                    }
                    else
                    {
                        Framework.SoundManager.Play("RunningRoad");
                    }
                }
                else
                {
                    // A surface missing from surfaceMapping throws KeyNotFoundException.
                    string _stepSoundName = this.surfaceMapping[_currentSurface];
                    Framework.SoundManager.Play(_stepSoundName);
                }
                break;

            case CharacterModels.BMV2_Rabbit_Hoverboard:
                Framework.SoundManager.Play("HoverBoardFlying");
                break;
            case CharacterModels.BMV2_Rabbit_Jetpack:
                Framework.SoundManager.Play("Helicopter");
                break;
            case CharacterModels.BMV2_Rabbit_Dragonfly:
                Framework.SoundManager.Play("DragonWings");
                break;
            case CharacterModels.BMV2_Rabbit_Rocket:
                Framework.SoundManager.Play("RocketEngine");
                break;
        }
	}

    /// <summary>
    /// Looping sound for flying vehicles - all except for the default, bicycle vehicle
    /// </summary>
    void RepeatSound(float p_Pitch)
    {
        if (bunnyRun == null || this.bunnyRun.IsAIBunny() || this.bunnyRun.GetCurrentWaypoint() == null)
        {
            return;
        }

        CharacterModels _vehicleModel = Framework.SaveDataManager.CurrentProfile.BunnyVehicleID;
        // Stays null for vehicles not listed, in which case the existing loop is left as it is.
        AudioClip _repeatSound = null;
        float _volume = 0f;

        switch (_vehicleModel)
        {
            case CharacterModels.BMV2_Rabbit_Broom:
                Framework.SoundManager.GetClip("BroomSwoosh", ref _repeatSound, ref _volume);
                break;
            case CharacterModels.BMV2_Rabbit_Rocket:
                Framework.SoundManager.GetClip("RocketEngine", ref _repeatSound, ref _volume);
                break;
            case CharacterModels.BMV2_Rabbit_Jetpack:
                Framework.SoundManager.GetClip("Helicopter", ref _repeatSound, ref _volume);
                break;
            case CharacterModels.BMV2_Rabbit_MagicCarpet:
                Framework.SoundManager.GetClip("CarpetFlying", ref _repeatSound, ref _volume);
                break;
            case CharacterModels.BMV2_Rabbit_MagicBook:
                Framework.SoundManager.GetClip("Sound_Book", ref _repeatSound, ref _volume);
                break;
            case CharacterModels.BMV2_Rabbit_FlyingCushion:
                Framework.SoundManager.GetClip("CarpetFlying", ref _repeatSound, ref _volume);
                break;
            default:
                break;
        }

        if (_repeatSound != null)
        {
            if (this.loopingSoundSource == null)
            {
                // Created once and reused; panLevel 0 plays it without 3D panning.
                this.loopingSoundSource = gameObject.AddComponent<AudioSource>();
                this.loopingSoundSource.loop = true;
                this.loopingSoundSource.panLevel = 0;
            }

            if (this.loopingSoundSource.clip != _repeatSound)
            {
                this.loopingSoundSource.clip = _repeatSound;
            }
            
            this.loopingSoundSource.volume = _volume;
            this.loopingSoundSource.pitch = p_Pitch;

            // Play is only called when stopped, so repeated calls adjust volume and pitch without
            // restarting the loop.
            if (!this.loopingSoundSource.isPlaying)
            {
                this.loopingSoundSource.Play();
            }
        }
    }
}
