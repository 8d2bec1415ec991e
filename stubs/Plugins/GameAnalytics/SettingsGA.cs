// Stand-in for the old GameAnalytics SDK's GA.SettingsGA: the settings the game reads.
namespace GA
{
    public static class SettingsGA
    {
        public static string Build = "1.0";
    }
}
