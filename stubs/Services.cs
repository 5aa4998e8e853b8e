// Stand-in for the Unity engine, which is not rebuilt here: input, physics picking, animation,
// rendering and sound placeholders, resources, saved preferences and the phone bridge, with only
// the members that the game's scripts, the start and the tests call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>The pointer and its left button, set by the start or a test.</summary>
    public static class Input
    {
        private static bool held;
        private static bool wasHeld;
        private static bool released;

        public static Vector3 mousePosition { get; private set; }

        public static void SetPointer(Vector3 position, bool pressed)
        {
            mousePosition = position;
            held = pressed;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        /// <summary>True on the frame the button is let go.</summary>
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && released;
        }

        internal static void BeginFrame()
        {
            released = wasHeld && !held;
            wasHeld = held;
        }
    }

    /// <summary>Screen and world are one to one.</summary>
    public class Camera
    {
        public static readonly Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>A box of 1 by 1 around its object's position.</summary>
    public class Collider2D : Behaviour
    {
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Engine.Live().SelectMany(go => go.components).OfType<Collider2D>()
                .Where(c => Math.Abs(c.transform.position.x - point.x) <= 0.5f && Math.Abs(c.transform.position.y - point.y) <= 0.5f)
                .ToArray();
        }
    }

    /// <summary>Plays a named clip for a short fixed time of the frame loop; draws nothing.</summary>
    public class Animation : Behaviour
    {
        public const float ClipLength = 0.5f;
        private float left;

        /// <summary>The clip played last.</summary>
        public string clipName { get; private set; }

        public bool isPlaying
        {
            get { return left > 0f; }
        }

        public bool Play(string animation)
        {
            clipName = animation;
            left = ClipLength;
            return true;
        }

        internal void Advance(float deltaTime)
        {
            left -= deltaTime;
        }
    }

    /// <summary>Plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Blank placeholder art, known by its name.</summary>
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
    }

    /// <summary>Shows nothing.</summary>
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Clear()
        {
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>Resources/&lt;path&gt;.txt beside the program, or null when there is none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (systemTypeInstance != typeof(TextAsset) || !File.Exists(file))
            {
                return null;
            }
            return new TextAsset(File.ReadAllText(file)) { name = path };
        }
    }

    public static class Application
    {
        public static bool isEditor
        {
            get { return false; }
        }
    }

    /// <summary>The phone: each call is recorded, and a call that returns a value returns default.</summary>
    public class AndroidJavaObject
    {
        public static readonly List<(string className, string methodName, object[] args)> Calls = new List<(string, string, object[])>();
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Calls.Add((className, methodName, args));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Calls.Add((className, methodName, args));
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }

        /// <summary>Any static field, currentActivity among them, is an object of this class.</summary>
        public T GetStatic<T>(string fieldName)
        {
            object value = new AndroidJavaObject(className);
            return value is T ? (T)value : default(T);
        }
    }

    /// <summary>Values kept in a file, playerprefs.json in the working folder unless Path is set.</summary>
    public static class PlayerPrefs
    {
        private static string path = "playerprefs.json";
        private static Dictionary<string, string> values;

        public static string Path
        {
            get { return path; }
            set { path = value; values = null; }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.Parse(GetString(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return float.Parse(GetString(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
