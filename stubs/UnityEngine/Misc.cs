// Stand-in for the rest of the Unity engine that the game uses (UnityEngine): time, input, the
// application, the console, PlayerPrefs and audio. Sounds are printed, one line a clip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    /// <summary>
    /// The mouse, as the host sets it before each frame.
    /// </summary>
    public static class Input
    {
        internal static bool wasHeld;

        public static Vector3 mousePosition { get; set; }

        public static bool mouseHeld { get; set; }

        public static bool GetMouseButton(int button) => mouseHeld;

        public static bool GetMouseButtonDown(int button) => mouseHeld && !wasHeld;

        public static bool GetMouseButtonUp(int button) => !mouseHeld && wasHeld;
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    /// <summary>
    /// The game's target platform, Android; the host sets the identifier.
    /// </summary>
    public static class Application
    {
        public static string identifier { get; set; }

        public static RuntimePlatform platform => RuntimePlatform.Android;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    /// <summary>
    /// Ints by key; Save writes them to the file that UNITY_PLAYERPREFS names (default
    /// playerprefs.txt in the working folder), read back at the next start.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt";

        internal static void Load()
        {
            ints.Clear();
            if (File.Exists(FilePath))
            {
                foreach (var pair in File.ReadAllLines(FilePath).Select(line => line.Split('=')))
                {
                    ints[pair[0]] = int.Parse(pair[1]);
                }
            }
        }

        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static bool HasKey(string key) => ints.ContainsKey(key);

        public static void Save() => File.WriteAllLines(FilePath, ints.Select(pair => pair.Key + "=" + pair.Value));
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("sound: " + clip.name);
        }

        public void Pause()
        {
            isPlaying = false;
            Debug.Log("sound paused: " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("sound stopped: " + clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("sound: " + clip.name);
    }

    /// <summary>
    /// A named placeholder: there is no sound data.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// A named placeholder: there is no image data.
    /// </summary>
    public class Sprite : Object
    {
    }
}
