// Stand-in for Unity's Application: level loading, paths, platform and language.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        public static int levelCount => EngineHost.LevelNames.Count;
        public static bool isLoadingLevel => EngineHost.pendingLevel != null;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static RuntimePlatform platform => EngineHost.Platform;
        public static NetworkReachability internetReachability => EngineHost.InternetReachability;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string unityVersion => "4.6.9f1";

        public static void LoadLevel(string name) => EngineHost.pendingLevel = name;
        public static void LoadLevel(int index) =>
            EngineHost.pendingLevel = index >= 0 && index < EngineHost.LevelNames.Count ? EngineHost.LevelNames[index] : index.ToString();

        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath { get { var p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 0);
        public static void CaptureScreenshot(string filename, int superSize)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[0]);
        }
        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }
        public static void Quit()
        {
            if (EngineHost.HasQuit) return;
            EngineHost.Quit();
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG");
                if (string.IsNullOrEmpty(lang) || lang.Length < 2) return SystemLanguage.English;
                switch (lang.Substring(0, 2).ToLowerInvariant())
                {
                    case "af": return SystemLanguage.Afrikaans; case "ar": return SystemLanguage.Arabic;
                    case "eu": return SystemLanguage.Basque; case "be": return SystemLanguage.Belarusian;
                    case "bg": return SystemLanguage.Bulgarian; case "ca": return SystemLanguage.Catalan;
                    case "zh": return SystemLanguage.Chinese; case "cs": return SystemLanguage.Czech;
                    case "da": return SystemLanguage.Danish; case "nl": return SystemLanguage.Dutch;
                    case "et": return SystemLanguage.Estonian; case "fo": return SystemLanguage.Faroese;
                    case "fi": return SystemLanguage.Finnish; case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German; case "el": return SystemLanguage.Greek;
                    case "he": return SystemLanguage.Hebrew; case "hu": return SystemLanguage.Hungarian;
                    case "is": return SystemLanguage.Icelandic; case "id": return SystemLanguage.Indonesian;
                    case "it": return SystemLanguage.Italian; case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean; case "lv": return SystemLanguage.Latvian;
                    case "lt": return SystemLanguage.Lithuanian; case "nb": case "nn": case "no": return SystemLanguage.Norwegian;
                    case "pl": return SystemLanguage.Polish; case "pt": return SystemLanguage.Portuguese;
                    case "ro": return SystemLanguage.Romanian; case "ru": return SystemLanguage.Russian;
                    case "sh": case "sr": case "hr": return SystemLanguage.SerboCroatian; case "sk": return SystemLanguage.Slovak;
                    case "sl": return SystemLanguage.Slovenian; case "es": return SystemLanguage.Spanish;
                    case "sv": return SystemLanguage.Swedish; case "th": return SystemLanguage.Thai;
                    case "tr": return SystemLanguage.Turkish; case "uk": return SystemLanguage.Ukrainian;
                    case "vi": return SystemLanguage.Vietnamese; case "en": return SystemLanguage.English;
                    default: return lang == "C" || lang.StartsWith("C.") || lang == "POSIX" ? SystemLanguage.English : SystemLanguage.Unknown;
                }
            }
        }
    }
}
