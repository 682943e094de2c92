// Stand-in for Unity's services (UnityEngine): Time, Debug, PlayerPrefs, Application, SystemInfo,
// Input, Camera and WWW, as the Unity player provides them; Host sets what the player would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>Frames are 1/60 s; deltaTime follows timeScale, unscaledDeltaTime does not.</summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime => Host.FrameTime;
        public static double timeAsDouble { get; private set; }
        public static float time => (float)timeAsDouble;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            deltaTime = Host.FrameTime;
            timeAsDouble = 0;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }

        internal static void NextFrame()
        {
            frameCount++;
            deltaTime = Host.FrameTime * timeScale;
            timeAsDouble += deltaTime;
            // Computed from the frame count, so it moves a fixed step per frame, unlike Unity,
            // which reads the real clock.
            realtimeSinceStartup = frameCount * Host.FrameTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.LogOutput?.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Host.LogOutput?.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Host.LogOutput?.WriteLine("Exception: " + exception);
        }
    }

    /// <summary>Kept in a file under persistentDataPath, written by Save and when the host ends.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                    values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1), CultureInfo.InvariantCulture);
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values)
                lines.Add(pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Application
    {
        public static string dataPath { get; internal set; }
        public static string persistentDataPath { get; internal set; }
        public static int targetFrameRate { get; set; }

        /// <summary>Ends the host's loop.</summary>
        public static void Quit()
        {
            Host.quitRequested = true;
        }
    }

    /// <summary>Read from this machine; the host may set other values.</summary>
    public static class SystemInfo
    {
        /// <summary>
        /// These setters are public here, unlike Unity, where the SystemInfo properties are
        /// read-only.
        /// </summary>
        public static int processorCount { get; set; }
        public static int processorFrequency { get; set; }
        public static int systemMemorySize { get; set; }

        internal static void Reset()
        {
            processorCount = Environment.ProcessorCount;
            processorFrequency = ReadProcessorFrequency();
            systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        }

        private static int ReadProcessorFrequency()
        {
            const string cpuInfo = "/proc/cpuinfo";
            double highest = 0;
            if (File.Exists(cpuInfo))
                foreach (string line in File.ReadAllLines(cpuInfo))
                    if (line.StartsWith("cpu MHz", StringComparison.Ordinal))
                        highest = Math.Max(highest, double.Parse(line.Substring(line.IndexOf(':') + 1), CultureInfo.InvariantCulture));
            return (int)highest;
        }
    }

    /// <summary>Set by the host before a frame; key presses and button edges last that frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseHeld;
        private static bool mouseDown;
        private static bool mouseUp;

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is tracked, so any other button gives false, unlike Unity, which also
            // reports the right and middle buttons.
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>Presses or releases the left button at a screen point, for the next frame.</summary>
        public static void SetMouseButton(bool held, Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            mouseDown = held && !mouseHeld;
            mouseUp = !held && mouseHeld;
            mouseHeld = held;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
            mouseUp = false;
        }

        internal static void Reset()
        {
            EndFrame();
            mouseHeld = false;
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }

    /// <summary>Orthographic; its pixel size is the host's screen size.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Host.cameras.Find(c => c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera");

        public int pixelWidth => Host.ScreenWidth;
        public int pixelHeight => Host.ScreenHeight;
        public float aspect => (float)pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Only the camera's position is used and its rotation is ignored, unlike Unity, which
            // converts through the camera's full transform.
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (position.x / pixelWidth * 2f - 1f) * orthographicSize * aspect,
                c.y + (position.y / pixelHeight * 2f - 1f) * orthographicSize,
                c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                ((position.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * pixelWidth,
                ((position.y - c.y) / orthographicSize + 1f) / 2f * pixelHeight,
                position.z - c.z);
        }
    }

    /// <summary>Reads file:// and jar:file://DIR!/assets/F (as DIR/assets/F) at once; a yield on it
    /// resumes the next frame.</summary>
    public class WWW : IDisposable
    {
        public readonly byte[] bytes;

        public WWW(string url)
        {
            string path = url;
            if (path.StartsWith("jar:", StringComparison.Ordinal))
                path = path.Substring(4).Replace("!/", "/");
            if (path.StartsWith("file://", StringComparison.Ordinal))
                path = path.Substring(7);
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (IOException)
            {
                // An unreadable file gives an empty array and no error, unlike Unity's WWW, which
                // reports the failure in its error field.
                bytes = new byte[0];
            }
        }

        public void Dispose()
        {
        }
    }
}
