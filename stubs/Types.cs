// Stand-in for the Unity engine: values, math, settings, resources and the plain components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0f)
        {
        }

        public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    /// <summary>
    /// A rotation kept as Euler angles in degrees: x (pitch) first, then y (yaw); z (roll) is not
    /// used.
    /// </summary>
    public struct Quaternion
    {
        float x, y;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { x = x, y = y };
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float p = q.x * Mathf.Deg2Rad, w = q.y * Mathf.Deg2Rad;
            Vector3 pitched = new Vector3(v.x, v.y * Mathf.Cos(p) - v.z * Mathf.Sin(p), v.y * Mathf.Sin(p) + v.z * Mathf.Cos(p));
            return new Vector3(pitched.x * Mathf.Cos(w) + pitched.z * Mathf.Sin(w), pitched.y, pitched.z * Mathf.Cos(w) - pitched.x * Mathf.Sin(w));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// A whole number from min up to, not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// Text files from the folder Resources beside the program; null where there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public enum SystemLanguage
    {
        Dutch,
        English,
        French,
        German,
        Italian,
        Polish,
        Portuguese,
        Spanish,
        Unknown
    }

    public static class Application
    {
        /// <summary>
        /// The language of the current culture.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(language, out SystemLanguage found) ? found : SystemLanguage.Unknown;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets a flag and makes no sound. isPlaying stays true until Stop, where in
        /// Unity it turns false when a clip without loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a shader here; Unity returns null for a shader it cannot find.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field here; in Unity, reading Renderer.material makes and returns a copy of the
        /// shared material.
        /// </summary>
        public Material material;
    }
}
