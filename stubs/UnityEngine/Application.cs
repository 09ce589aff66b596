// Stand-in for Unity's Application, PlayerPrefs (kept in a file in persistentDataPath), Screen, Time
// and Debug. The platform is Android; OpenURL prints the address; Quit sends
// OnApplicationQuit and stops the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public enum SystemLanguage { English, Korean }

    public static class Application
    {
        public static string persistentDataPath = ".";

        /// <summary>
        /// Always Android in this stub; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English;

        public static void OpenURL(string url) => Debug.Log("open: " + url);

        public static void Quit()
        {
            Debug.Log("quit");
            Engine.SendToAll("OnApplicationQuit", null);
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        /// <summary>Read again whenever persistentDataPath names another folder.</summary>
        static Dictionary<string, int> Prefs()
        {
            if (loadedFrom != Application.persistentDataPath)
            {
                loadedFrom = Application.persistentDataPath;
                prefs = File.Exists(FilePath)
                    ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
            return prefs;
        }

        static void Save() => File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t" + p.Value));

        public static int GetInt(string key) => Prefs().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Prefs()[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Prefs().Clear();
            Save();
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
