// Stand-in for Unity's Application: level loading, paths, platform and language.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// This always reports Android, whatever machine runs it, where Unity reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => EngineHost.InternetReachability;

        public static void LoadLevel(string name) => EngineHost.pendingLevel = name;

        public static string persistentDataPath
        {
            get
            {
                // The folder comes from GAME_DATA_PATH, or a folder under the temp path, and is
                // created if absent; Unity uses a folder of its own for each app.
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        // Writes a PNG of the screen; nothing is rendered, so it reads back as opaque black (as Texture2D.ReadPixels does).
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var shot = new Texture2D(Screen.width, Screen.height);
            shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            File.WriteAllBytes(path, shot.EncodeToPNG());
        }
        public static void OpenURL(string url)
        {
            // Nothing is opened; the address is only recorded and logged, where Unity hands it to
            // the system.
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
                // The language comes from the first two letters of LC_ALL or LANG, not from an
                // operating system setting as in Unity; codes not listed give Unknown.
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
