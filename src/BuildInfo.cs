using System;

/// <summary>
/// Build settings. Both come from the environment (GAME_BUNDLE_ID, GAME_CROSS_PROMO_URL) and are
/// empty when unset, so no server is contacted unless one is given.
/// </summary>
public static class BuildInfo
{
	public static string BuildBundleID { get { return Setting("GAME_BUNDLE_ID"); } }

	/// <summary>
	/// JSON list of cross-promoted games; images are fetched from the same folder.
	/// </summary>
	public static string CrossPromoDataURL { get { return Setting("GAME_CROSS_PROMO_URL"); } }

	static string Setting(string p_name)
	{
		return Environment.GetEnvironmentVariable(p_name) ?? string.Empty;
	}
}
