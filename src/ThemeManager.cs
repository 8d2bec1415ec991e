using UnityEngine;

public interface IThemeManager
{
	void Initialise();
	bool IsMusicMuted();
	void MuteMusic(bool p_mute);

	int CurrentTheme { get; }
	string CurrentThemeString { get; }
	
	void SetTheme(int p_theme);
	bool IsVisualTheme(int p_theme);
	
	int NumVisualThemes { get; }	
}

/// <summary>
/// Abstract so that each app supplies its own theme manager with its own custom methods.
/// </summary>
public abstract class ThemeManager : MonoBehaviour, IThemeManager
{
	internal static ThemeManager Instance;

	/// <summary>
	/// The theme is exposed both as an index and as a string.
	/// </summary>
	public abstract int CurrentTheme { get; }
	public abstract string CurrentThemeString { get; }

	public abstract int NumVisualThemes { get; }

	public abstract void Initialise();

	public abstract void MuteMusic(bool p_mute);
	public abstract bool IsMusicMuted();

	public abstract void SetTheme(int p_theme);

	public abstract bool IsVisualTheme(int p_theme);
}
