using UnityEngine;

/// <summary>
/// Defines a sound that can be played back and referred to by its aliases.
/// </summary>
[System.Serializable]
public class AudioClipInfo
{
    /// <summary>
    /// All names used to refer to this clip.
    /// </summary>
    public string[] Aliases;

    /// <summary>
    /// The actual <see cref="UnityEngine.AudioClip"/>.
    /// </summary>
    public AudioClip AudioClip;

    /// <summary>
    /// If true, the clip loops. Mostly used for music.
    /// </summary>
    public bool Looping;

    /// <summary>
    /// Clip volume property with a default value 1.
    /// </summary>
    public float Volume = 1f;

    /// <summary>
    /// Localized clip that is used in the game instead of the base one.
    /// </summary>
    public AudioClip LocalizedAudioClip { get; set; }
}
