// Stand-in for the Unity player services the game calls: Time, Debug, Application, Input,
// PlayerPrefs, Resources, scene management, the media components (Animator, AudioSource,
// SpriteRenderer, Sprite, AudioClip) and SerializeField.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here. In Unity it is true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message) => Console.WriteLine(message);

        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

        public static void LogException(Exception exception) => Log("Exception: " + exception);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }

        /// <summary>GAME_DATA_DIR as Engine.Reset found it; the game's save timers keep it, so a run's timers save to its own folder.</summary>
        internal static readonly System.Threading.AsyncLocal<string> runDir = new System.Threading.AsyncLocal<string>();

        /// <summary>GAME_DATA_DIR, else "save" under the working directory; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = runDir.Value ?? Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void Quit() => Engine.Quit();
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;

        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);

        /// <summary>
        /// Only button 0 is tracked, and every other button reads false. Unity also reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouse[0];

        public static bool GetMouseButton(int button) => button == 0 && Engine.mouse[1];

        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mouse[2];
    }

    /// <summary>Kept in one JSON file in persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        internal static string loadedFrom;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (loadedFrom != file)
                {
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                    loadedFrom = file;
                }
                return values;
            }
        }

        /// <summary>As in Unity, PlayerPrefs throws when called off the main (frame) thread.</summary>
        static void OnMainThread()
        {
            if (Engine.frameThread != null && Engine.frameThread != System.Threading.Thread.CurrentThread)
            {
                throw new InvalidOperationException("PlayerPrefs can only be called from the main thread.");
            }
        }

        static string Get(string key)
        {
            OnMainThread();
            lock (gate)
            {
                return Values.TryGetValue(key, out var v) ? v : null;
            }
        }

        static void Set(string key, string value)
        {
            OnMainThread();
            lock (gate)
            {
                Values[key] = value;
                File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
            }
        }

        public static int GetInt(string key) => int.TryParse(Get(key), out var v) ? v : 0;

        public static float GetFloat(string key) => float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0f;

        public static string GetString(string key) => Get(key) ?? "";

        public static void SetInt(string key, int value) => Set(key, value.ToString());

        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, value);

        /// <summary>
        /// Empty, because Set already writes the file on every change. In Unity, Save is what
        /// writes pending changes to disk.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.Load(path);

        public static T Load<T>(string path) where T : Object => Engine.Load(path) as T;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public float speed { get; set; } = 1;

        public void SetInteger(string name, int value) => ints[name] = value;

        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        /// <summary>The clip that sounded last, by Play or PlayOneShot.</summary>
        internal AudioClip lastPlayed;

        public void Play()
        {
            // isPlaying stays true until Stop is called, because no clip ever ends here. In Unity
            // it turns false once the clip finishes.
            isPlaying = true;
            lastPlayed = clip;
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;

        public string name => Engine.SceneName(handle);
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;
    }

    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static Scene LoadScene(string sceneName, LoadSceneParameters parameters)
            => new Scene { handle = Engine.LoadScene(sceneName, parameters.loadSceneMode == LoadSceneMode.Additive) };

        public static void UnloadSceneAsync(Scene scene) => Engine.UnloadScene(scene.handle);
    }
}
