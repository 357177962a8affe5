// Stand-in for the Unity engine's static services and value types: time, saved preferences, keys,
// the console, the application, scenes and the maths the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
        public static int frameCount;
        internal static float realtime;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are held in memory only, so they last until the process ends or DeleteAll is
        /// called; Unity writes them to disk and keeps them across launches.
        /// </summary>
        static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public enum KeyCode { T, R, KeypadEnter, Escape }

    public static class Input
    {
        static Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();

        // Host: a key pressed now counts as down until the end of the next frame.
        public static void Press(KeyCode key) { pressed[key] = Time.frameCount; }
        public static bool GetKeyDown(KeyCode key) { return pressed.TryGetValue(key, out int frame) && frame == Time.frameCount; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static List<string> openedURLs = new List<string>();
        public static bool quitRequested;
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        /// <summary>
        /// Records the link instead of opening it, and Quit only sets a flag; in Unity these open
        /// the link and close the player.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); }
        public static void Quit() { quitRequested = true; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>
        /// NextDouble is always below 1, so max itself never comes out; Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})"); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        // An axis-aligned box: a mirrored object's size is not negative.
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static string active = "";
        public static Scene GetActiveScene() { return new Scene { name = active }; }

        // The scene's objects are the host's to build; loading removes all that nothing keeps.
        public static void LoadScene(string sceneName)
        {
            // The old objects go and the active scene changes at once, inside this call; in Unity
            // the load completes in the next frame.
            foreach (GameObject g in GameObject.all.ToList())
                if (!g.destroyed && !g.transform.root.gameObject.kept && !g.transform.root.gameObject.asset) g.DestroyTree();
            active = sceneName;
        }
    }
}
