/*
 * Plays sounds by clip name or alias from an inspector-filled table, through a pool of
 * AudioSources on this object. Initialise drops entries with no clip, which the name lookups rely
 * on, and creates the first 20 sources. Each entry is resolved once to a language-specific clip
 * from Resources and cached in LocalizedAudioClip. Playback takes the first idle source and grows
 * the pool up to 100. Stop and GetClip use the same name-or-alias match, where the first entry
 * wins.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound service contract, implemented by SoundManager below.
/// </summary>
public interface ISoundManager
{
	void Initialise();
	void Play(string p_clipName);
	void Play(string p_clipName, float p_volume);
	void Play(string p_clipName, bool p_loop);
	void Play(string p_clipName, float p_volume, bool p_loop);
	void Stop(string p_clipName);
	bool Mute { get; set; }

	string[] GetClipNames();
	void GetClip(string p_clipName, ref AudioClip p_clip, ref float p_volume);
}

public class SoundManager : MonoBehaviour, ISoundManager {

	const int startAudioSources = 20;
	const int maxAudioSources = 100;

	internal static SoundManager Instance;

	bool mute;

	/// <summary>
	/// Each entry pairs a base clip with aliases, volume and looping; LocalizedAudioClip is filled
	/// when first needed.
	/// </summary>
	public AudioClipInfo[] AudioClipInfos = new AudioClipInfo[] {};
	public string[] LocalizationSubFolders = new string[] {};

	List<AudioSource> audioSources = new List<AudioSource>();

	/// <summary>
	/// Applies to every source already in the pool; sources added later are not muted, but PlayClip
	/// never starts them while mute is set.
	/// </summary>
	public bool Mute {
        get { return mute; }
        set {
            mute = value;
			foreach (var audioSource in audioSources)
				audioSource.mute = mute;
        }
    }

    public void Initialise() {
		PruneMissingReferences();

		for (int i = 0; i < startAudioSources; ++i)
			audioSources.Add(gameObject.AddComponent<AudioSource>());

		foreach (var clipInfo in AudioClipInfos)
			EnsureReady(clipInfo);
	}

	/// <summary>
	/// Gets an array of all the clip names
	/// </summary>
	/// <returns>Array of names</returns>
	public string[] GetClipNames() {
		// Slot 0 stays null for the inspector dropdown, so names shift by one: with two entries
		// the array has three items, and a clipless second entry shows as MISSING 2.
		string[] soundNames = new string[AudioClipInfos.Length + 1];
		soundNames[0] = null; // first enum in inspector dropdown is null
		for (int i = 1; i <= AudioClipInfos.Length; ++i) {
			if (AudioClipInfos[i-1].AudioClip != null)
				soundNames[i] = AudioClipInfos[i-1].AudioClip.name;
			else
				soundNames[i] = "MISSING " + i;
		}
		return soundNames;
	}

	/// <summary>
	/// Entries are checked in order, base name first and then aliases; the first match plays, and
	/// no match logs an error.
	/// </summary>
	public void Play(string p_clipName) { 
		foreach (var audioClipInfo in AudioClipInfos) {
			if (audioClipInfo.AudioClip.name == p_clipName) {
				PlayClip(audioClipInfo);
				return;
			} else {
				foreach (var alias in audioClipInfo.Aliases)
					if (alias == p_clipName) {
						PlayClip(audioClipInfo);
						return;
					}
			}
		}
		
		Debug.LogError("Clip " + p_clipName + " has not been set up in SoundManager!");
	}

	/// <summary>
	/// Same name-or-alias search as Play(string), ending in PlayClip.
	/// </summary>
	public void Play(string p_clipName, float p_volume) { 
		foreach (var audioClipInfo in AudioClipInfos) {
			if (audioClipInfo.AudioClip.name == p_clipName) {
				PlayClip(audioClipInfo);
				return;
			} else {
				foreach (var alias in audioClipInfo.Aliases)
					if (alias == p_clipName) {
						PlayClip(audioClipInfo);
						return;
					}
			}
		}
		
		Debug.LogError("Clip " + p_clipName + " has not been set up in SoundManager!");
	}

	public void Play(string p_clipName, bool p_loop) { 
		foreach (var audioClipInfo in AudioClipInfos) {
			if (audioClipInfo.AudioClip.name == p_clipName) {
				PlayClip(audioClipInfo);
				return;
			} else {
				foreach (var alias in audioClipInfo.Aliases)
					if (alias == p_clipName) {
						PlayClip(audioClipInfo);
						return;
					}
			}
		}
		
		Debug.LogError("Clip " + p_clipName + " has not been set up in SoundManager!");
	}

	public void Play(string p_clipName, float p_volume, bool p_loop) {
		foreach (var audioClipInfo in AudioClipInfos) {
			if (audioClipInfo.AudioClip.name == p_clipName) {
				PlayClip(audioClipInfo);
				return;
			} else {
				foreach (var alias in audioClipInfo.Aliases)
					if (alias == p_clipName) {
						PlayClip(audioClipInfo);
						return;
					}
			}
		}
		
		Debug.LogError("Clip " + p_clipName + " has not been set up in SoundManager!");
	}

	public void PlayClip(AudioClipInfo p_clip) {
		EnsureReady(p_clip);

		// Any source that is not playing is reused, including one set up while muted, since it
		// never started.
		foreach (var audioSource in audioSources) {
			if (!audioSource.isPlaying) {
				audioSource.clip = p_clip.LocalizedAudioClip;
				audioSource.loop = p_clip.Looping;
				audioSource.volume = p_clip.Volume;
				// A panLevel of 0 plays the source as 2D, so its position has no effect.
				audioSource.panLevel = 0;
				if (!mute)
					audioSource.Play();
				return;
			}
		}

		// With every source busy the pool grows by one, up to maxAudioSources; past that the sound
		// is dropped with a warning.
		if (audioSources.Count < maxAudioSources) {
			var audioSource = gameObject.AddComponent<AudioSource>();
			audioSources.Add(audioSource);
			audioSource.clip = p_clip.LocalizedAudioClip;
			audioSource.loop = p_clip.Looping;
			audioSource.volume = p_clip.Volume;
			audioSource.panLevel = 0;
			if (!mute)
				audioSource.Play();
		} else {
			Debug.LogWarning("Cannot play clip " + p_clip.LocalizedAudioClip.name + ": No free audio sources and max sources reached");
		}
	}

	void EnsureReady(AudioClipInfo p_clip) {
		// use a localised clip from the subfolders if there is one
		if (p_clip.LocalizedAudioClip == null) { // only need to do this once, not per play
			p_clip.LocalizedAudioClip = null;

			foreach (var subFolder in LocalizationSubFolders) {
				// Tries each subfolder in order for the base name plus an underscore and the first
				// two letters of the current language. For example, Sounds/ with Click and a
				// language starting fr gives Sounds/Click_fr. The first hit is kept.
				var localClip = Resources.Load(subFolder + p_clip.AudioClip.name + "_" + Framework.Localizer.GetCurrentLanguage().Substring(0,2), typeof(AudioClip)) as AudioClip;
				if (localClip != null) {
					p_clip.LocalizedAudioClip = localClip;
					break;
				}
			}

			// nothing specific found, fallback to default AudioClip
			if (p_clip.LocalizedAudioClip == null)
				p_clip.LocalizedAudioClip = p_clip.AudioClip;
		}
	}
		
	/// <summary>
	/// Stop the specified clip
	/// </summary>
	/// <param name="p_clipName">P_clip name.</param>
	public void Stop(string p_clipName) {
		// Stops every source whose clip name matches.
		string[] aliases = GetAliases(p_clipName);
		// An unknown name yields no aliases, so nothing is stopped.
		if (aliases == null)
			return;
		
		foreach (var audioSource in audioSources) {
			// Sources are matched by the name of the clip they hold, compared with the entry's
			// aliases and its base name.
			if (audioSource.clip != null) { // null if the source has never played
				foreach (var alias in aliases) {
					if (audioSource.clip.name == alias) {
						audioSource.Stop();
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// When no entry matches, p_clip and p_volume keep the caller's values.
	/// </summary>
	public void GetClip(string p_clipName, ref AudioClip p_clip, ref float p_volume) {
		foreach (var audioClipInfo in AudioClipInfos) {
			if (audioClipInfo.AudioClip.name == p_clipName) {
				EnsureReady(audioClipInfo);
				p_clip = audioClipInfo.LocalizedAudioClip;
				p_volume = audioClipInfo.Volume;
				return;
			} else {
				foreach (var alias in audioClipInfo.Aliases)
					if (alias == p_clipName) {
						EnsureReady(audioClipInfo);
						p_clip = audioClipInfo.LocalizedAudioClip;
						p_volume = audioClipInfo.Volume;
						return;
					}
			}
		}
	}

	/// <summary>
	/// Returns the matching entry's aliases followed by its base name, e.g. aliases a and b on clip
	/// x give a, b, x; gives null when nothing matches.
	/// </summary>
	string[] GetAliases(string p_clipName) {
		string[] aliases = null;
		
		foreach (var audioClipInfo in AudioClipInfos) {
			if (audioClipInfo.AudioClip.name == p_clipName) {
				EnsureReady(audioClipInfo);

				// return the clip name and the aliases
				aliases = new string[1 + audioClipInfo.Aliases.Length];
				System.Array.Copy(audioClipInfo.Aliases, aliases, audioClipInfo.Aliases.Length);
				aliases[aliases.Length-1] = audioClipInfo.AudioClip.name;
				return aliases;
			} else {
				// look for a match on the base clips alias
				foreach (var alias in audioClipInfo.Aliases) {
					if (alias == p_clipName) {
						EnsureReady(audioClipInfo);

						// as above, but return the aliases and the base clip
						aliases = new string[1 + audioClipInfo.Aliases.Length];
						System.Array.Copy(audioClipInfo.Aliases, aliases, audioClipInfo.Aliases.Length);
						aliases[aliases.Length-1] = audioClipInfo.AudioClip.name;
						return aliases;
					}
				}
			}
		}
		
		return aliases;
	}

	/// <summary>
	/// Entries whose AudioClip is null are removed so the lookups elsewhere can read
	/// AudioClip.name; a warning reports how many were removed.
	/// </summary>
	public void PruneMissingReferences() {
		int clipCountBefore = AudioClipInfos.Length;
		List<AudioClipInfo> remaining = new List<AudioClipInfo>();
		
		foreach (var clipInfo in AudioClipInfos) {
			if (clipInfo.AudioClip != null)
				remaining.Add(clipInfo);
		}
		
		AudioClipInfos = remaining.ToArray();
		
		if (clipCountBefore != AudioClipInfos.Length)
			Debug.LogWarning("SoundManager: Removed " + (clipCountBefore - AudioClipInfos.Length).ToString() + " SoundManager entries with missing audioclips");
	}
}
