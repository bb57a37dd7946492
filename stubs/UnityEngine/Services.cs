// Stand-in for the Unity engine: time, input, screen, log, the phone's calls, GUI, saved
// preferences, downloads and textures. The host sets the input and screen; downloads are real
// HTTP GETs that follow http_proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The host's fixed frame time times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { Space = 32, Escape = 27 }

    public static class Input
    {
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>The phone's side: a link opened is printed; a screenshot is a blank PNG of the screen's size.</summary>
    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() => Host.QuitAsked = true;
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(persistentDataPath);
            var screen = new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), screen.EncodeToPNG());
            Console.WriteLine("CaptureScreenshot: " + filename);
        }
        /// <summary>The folder in PERSISTENT_DATA_PATH, else one under the user's home.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game4x4");
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle();
    }

    /// <summary>Texts are the frame's screen text (Host.GuiTexts); a button is pressed by Host.Click.</summary>
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static void Label(Rect position, string text) => Host.GuiTexts.Add(text);
        public static void Box(Rect position, string text) => Host.GuiTexts.Add(text);
        public static bool Button(Rect position, string text)
        {
            Host.GuiTexts.Add("[" + text + "]");
            return Host.clicked == text;
        }
    }

    /// <summary>Integers kept in a file under persistentDataPath: read at first use, written by Save.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>An HTTP GET made when it is created (at most 10 s), so a coroutine that yields it goes on next frame.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string error;
        public byte[] bytes = new byte[0];

        public WWW(string url)
        {
            try
            {
                var response = client.GetAsync(url).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
        public void Dispose() { }
    }

    public enum TextureFormat { RGBA32 = 4 }

    public class Texture2D : Object
    {
        public int width, height;
        byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>Data that is no image leaves a blank 8 x 8 image, as the engine does.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                (width, height, pixels) = (image.Width, image.Height, image.Data);
                return true;
            }
            catch (Exception)
            {
                (width, height, pixels) = (8, 8, new byte[8 * 8 * 4]);
                return false;
            }
        }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }
}
