// Stand-in for the Unity engine (not Unity's code): time, input, the application, saved settings,
// resources, the log, and the device and sign-in services (they only count the calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
    }

    public enum RuntimePlatform { Android, IPhonePlayer }
    public enum SystemLanguage { English, Korean }
    public enum KeyCode { None, Escape }

    public static class Application
    {
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate;
        public static string openedURL;
        public static bool quitAsked;
        public static void OpenURL(string url) => openedURL = url;
        public static void Quit() => quitAsked = true;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    // The host sets the finger and the key for the next frames; a key is down for one frame.
    public static class Input
    {
        public static int touchCount;
        public static Vector2 touchPosition;
        public static KeyCode keyDown;
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyDown;
        public static Touch GetTouch(int index) => new Touch { position = touchPosition };
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Stand-in device";
        public static string operatingSystem => Environment.OSVersion.VersionString;
    }

    public static class Debug
    {
        public static int exceptions;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) { exceptions++; Console.Error.WriteLine(exception); }
    }

    // Kept in memory; Save writes them to a file that the next start reads.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        internal static readonly Dictionary<string, int> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
    }

    // A sprite named by its path when Resources/<path>.png was copied to the program's output, else null.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
            => File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? (T)(Object)new Sprite { name = path } : null;
    }

    public class WWW
    {
        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }

    // Sign-in service stand-in.
    public static class Social
    {
        public static int leaderboardShown;
        public static void ShowLeaderboardUI() => leaderboardShown++;
    }

    // Device stand-in.
    public static class Handheld
    {
        public static int vibrations;
        public static void Vibrate() => vibrations++;
    }

    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    // The load happens at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
    }
}
