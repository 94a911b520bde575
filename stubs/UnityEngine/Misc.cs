// Stand-in for the Unity engine (not rebuilt): assets (Sprite, Material as names), renderers, sound (a source that
// plays is written to the log by name), camera, particles, PlayerPrefs (kept in a file), Debug, Application,
// Screen, the inspector attributes and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public partial class Sprite : Object { public Sprite() { } public Sprite(string name) { this.name = name; } }
    public partial class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(string name) { this.name = name; }
        public Material(Material m) { name = m.name; color = m.color; }
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public void SetVector(string property, Vector4 v) { vectors[property] = v; }
    }
    public struct Vector4 { public float x, y, z, w; public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; } }
    public static class QualitySettings { public static int vSyncCount = 1; }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        Material shared, instance;
        /// <summary>As in Unity, reading it gives this renderer's own copy, named "... (Instance)".</summary>
        public Material material
        {
            get
            {
                if (instance == null && shared != null) instance = new Material(shared) { name = shared.name + " (Instance)" };
                return instance;
            }
            set
            {
                bool own = value != null && value.name.EndsWith(" (Instance)");
                shared = own ? shared : value;
                instance = own ? value : null;
            }
        }
        public Material sharedMaterial { get { return shared; } set { shared = value; instance = null; } }
    }
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public partial class ParticleSystemRenderer : Renderer { }
    public partial class ParticleSystem : Component
    {
        /// <summary>
        /// This stub only writes the name to the log, where Unity starts emitting particles.
        /// </summary>
        public void Play() { Debug.Log("particles: " + name); }
    }

    public partial class AudioClip : Object { }
    public partial class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying;
        /// <summary>
        /// This stub logs the name instead of playing a clip. isPlaying stays true until Stop is
        /// called, whereas Unity clears it when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; if (volume > 0f) Debug.Log("sound: " + name); }
        public void Stop() { isPlaying = false; }
    }

    public partial class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 5f;
        public static Camera main
        {
            // This stub does not check whether the Camera component is enabled. Unity returns only
            // an enabled camera tagged MainCamera.
            get { return Engine.AllObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public enum SystemLanguage { Polish, English, Unknown }
    public static partial class Application
    {
        public static int targetFrameRate = -1;
        public static string identifier = "com.example.game";
        /// <summary>
        /// A fixed value in this stub. Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static void OpenURL(string url) { Debug.Log("open url: " + url); }
    }
    public static partial class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static partial class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    /// <summary>Kept in a file: GAME_PREFS names it, else "game.prefs" in the working folder.</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Environment.GetEnvironmentVariable("GAME_PREFS") is string p && p != "" ? p : "game.prefs"; } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void SetInt(string key, int v) { Values[key] = "i" + v.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float v) { Values[key] = "f" + v.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string v) { Values[key] = "s" + v; }
        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : 0;
        }
        public static float GetFloat(string key)
        {
            return Values.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : 0f;
        }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : ""; }
        /// <summary>
        /// Prefs reach the file only here and in DeleteAll. Unity also writes them to disk when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation { }
    public static partial class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>The start registers each scene it can build under its name.</summary>
        public static void Register(string name, Action build) { scenes[name] = build; }
        /// <summary>Loads the scene at the end of this frame, in place of the objects there now.</summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            Engine.pendingSceneLoad = scenes[name];
            return new AsyncOperation();
        }
    }
}
