// Stand-in for the Unity engine (UnityEngine): Random, Time, Debug, Application, PlayerPrefs and
// a silent AudioSource, with only the members the scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            // This can return min but never max; Unity's float Range can return max too.
            return min + (float)random.NextDouble() * (max - min);
        }

        public static float value
        {
            get { return (float)random.NextDouble(); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Always true here; in Unity it is true only in the editor and in development builds.
            get { return true; }
        }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            EngineHost.isQuit = true;
        }
    }

    /// <summary>
    /// Keeps its keys in one file, key=value a line: PlayerPrefs.txt in the working folder, or the
    /// file that the environment variable PLAYERPREFS_PATH names.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedPath;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.txt"; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedPath != FilePath)
                {
                    loadedPath = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(loadedPath))
                    {
                        foreach (string line in File.ReadAllLines(loadedPath))
                        {
                            int split = line.IndexOf('=');
                            values[line.Substring(0, split)] = line.Substring(split + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // Nothing reaches the file until Save is called; Unity also writes preferences when
            // the application quits.
            Values[key] = value.ToString();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(loadedPath, lines);
        }
    }

    /// <summary>
    /// A sound device's stand-in: silent, it keeps the clip it played last.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public AudioClip lastPlayedClip { get; private set; }

        public void Play()
        {
            lastPlayedClip = clip;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastPlayedClip = clip;
        }
    }
}
