// Stand-in for the Unity engine: vectors, colours, time, input, random numbers, logging,
// PlayerPrefs (in memory), Resources (blank placeholder assets named by their path), audio and
// renderers. Only the members the game's scripts call; audio plays nothing, it is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Plain value types and static classes mimic Unity's API, holding engine state in static
    /// fields.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return a + (b - a) * t;
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Gives all-zero components, unlike Unity, whose identity is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed of 1 repeats the same sequence on each run, unlike Unity, which seeds
        /// randomly at startup.
        /// </summary>
        internal static System.Random rng = new System.Random(1);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time, realtimeSinceStartup;
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
    }

    // Keys by name: "left"/"right" make the Horizontal axis, "space" is Jump, "ctrl" is Fire1, "mouse 0" the mouse button.
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();

        public static void SetKey(string name, bool pressed)
        {
            if (pressed) held.Add(name); else held.Remove(name);
        }

        internal static void Clear() { held.Clear(); before.Clear(); down.Clear(); up.Clear(); }

        internal static void NextFrame()
        {
            down = held.Except(before).ToHashSet();
            up = before.Except(held).ToHashSet();
            before.Clear();
            before.UnionWith(held);
        }

        static string Key(string button) => button == "Jump" ? "space" : button == "Fire1" ? "ctrl" : button;
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse " + button);
        public static bool GetButtonDown(string buttonName) => down.Contains(Key(buttonName));
        public static bool GetButtonUp(string buttonName) => up.Contains(Key(buttonName));
        /// <summary>
        /// The axis name is ignored, so every axis reads the left/right keys, unlike Unity, which
        /// reads the named axis.
        /// </summary>
        public static float GetAxisRaw(string axisName) => (held.Contains("right") ? 1 : 0) - (held.Contains("left") ? 1 : 0);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
    }

    /// <summary>
    /// Stores only ints, unlike Unity, which also stores floats and strings.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        // No art ships: each asset is a blank placeholder of the asked type, named by its path.
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Never returns null, unlike Unity, which gives null when no asset exists at the path.
            if (!loaded.TryGetValue((path, systemTypeInstance), out var asset))
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
                asset.name = path;
                loaded[(path, systemTypeInstance)] = asset;
            }
            return asset;
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { public float length = 1; } // a placeholder clip: a second of silence
    public class TextAsset : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip)
        {
            if (clip) Engine.Print("sound " + clip.name);
        }

        // Plays from a new object of its own, destroyed when the clip ends, so the sound outlives its caller.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var source = new GameObject("One shot audio").AddComponent<AudioSource>();
            source.transform.position = position;
            source.clip = clip;
            source.Play();
            Destroy(source.gameObject, clip.length);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class Canvas : Behaviour { }

    public class CanvasRenderer : Component
    {
        float alpha = 1;
        public void SetAlpha(float alpha) => this.alpha = alpha;
        public float GetAlpha() => alpha;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
