// Stand-ins for Unity's SystemLanguage, RuntimePlatform and NetworkReachability enums.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, Unknown
    }

    public enum RuntimePlatform
    {
        /// <summary>
        /// Unity's RuntimePlatform lists many platforms; this stub defines Android only.
        /// </summary>
        Android = 11
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
}
