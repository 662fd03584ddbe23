// Stand-in for the Unity engine (UnityEngine.dll): Application, Time, Debug, Screen, the yield
// instructions and the Android activity bridge (AndroidJavaClass/AndroidJavaObject), which records
// each call where the host and the tests read it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public sealed class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The player runs in the Android app.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        internal static void Reset() { loadedLevelName = string.Empty; targetFrameRate = -1; platform = RuntimePlatform.Android; }

        /// <summary>Loads at the end of the frame; null (and an error) for a level that is not in the build.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            if (!Engine.HasLevel(levelName))
            {
                Debug.Log("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            Engine.pendingLoad = op;
            Engine.pendingLevel = levelName;
            return op;
        }

        /// <summary>Writes the screen as PNG.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Texture2D shot = new Texture2D(Screen.width, Screen.height);
            shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            File.WriteAllBytes(filename, shot.EncodeToPNG());
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static void NextFrame(float dt) { deltaTime = dt; time += dt; frameCount++; }
        internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; }
    }

    public sealed class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Engine.Log.Add(line);
            Engine.OnLog?.Invoke(line);
        }
    }

    public sealed class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
        public static int sleepTimeout { get; set; }
        /// <summary>What the display shows: a blank image of width x height unless something is painted in.</summary>
        public static Color[] pixels;
        internal static void Reset() { width = 1024; height = 768; pixels = null; }
        internal static Color Pixel(int x, int y)
        {
            if (pixels == null || pixels.Length != width * height) pixels = new Color[width * height];
            return x < 0 || y < 0 || x >= width || y >= height ? new Color(0, 0, 0, 0) : pixels[y * width + x];
        }
    }

    public sealed class SleepTimeout { public const int NeverSleep = -1; }

    public class AsyncOperation
    {
        internal bool done;
        public bool isDone { get { return done; } }
    }
    public sealed class WaitForEndOfFrame { }
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal AndroidJavaObject(string className) { this.className = className; }
        /// <summary>UnityPlayer.currentActivity is the host's activity, which records the call.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (FieldType)(object)new AndroidJavaObject("currentActivity");
            throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
        }
        public void Call(string methodName, params object[] args)
        {
            Engine.ActivityCalls.Add(new KeyValuePair<string, object[]>(methodName, args));
            Engine.OnActivityCall?.Invoke(methodName, args);
        }
        /// <summary>The stand-in holds no Java reference: nothing to release.</summary>
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
