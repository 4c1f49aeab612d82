// Stand-in for the rest of the Unity engine that the game's scripts call: its values, the device
// (a phone's screen, saved preferences, the log, the Android side), the renderer (a blank screen,
// sprites, materials, sounds that print what they play), the UI and the social platform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using StbImageWriteSharp;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Uses t as given, so a t outside 0 to 1 extrapolates, whereas Unity's Vector3.Lerp clamps
        /// t to that range.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion
    {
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

    /// <summary>A screen area; the blank screen reads the same everywhere, so the area is not kept.</summary>
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>An int from min to max, max excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed phone-sized values, where Unity reports the real device's screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 480;
    }

    /// <summary>Saved preferences, kept in memory; as in Unity, only the main thread may use them.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Preferences last only as long as the process, unlike Unity, which saves them on the
        /// device.
        /// </summary>
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();

        /// <summary>The frames never run inside a task: code that does is off the main thread.</summary>
        static Dictionary<string, object> prefs => Task.CurrentId == null ? store
            : throw new InvalidOperationException("PlayerPrefs can only be called from the main thread.");

        public static int GetInt(string key, int defaultValue)
        {
            return prefs.TryGetValue(key, out object value) ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static string GetString(string key)
        {
            return prefs.TryGetValue(key, out object value) ? (string)value : "";
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public properties and skips private fields, whereas Unity's
        /// JsonUtility writes only serializable fields, private ones marked SerializeField
        /// included.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>The device's Java side: answers the calls that read this app's package, version and label.</summary>
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName);
        public T Get<T>(string fieldName) => Answer<T>(fieldName);
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName);

        static T Answer<T>(string name)
        {
            // Fixed answers for four names; any other name gives a new empty object, so asking for
            // another type with it throws InvalidCastException, where Unity calls into Java.
            object answer = name switch
            {
                "getPackageName" => "com.example.app",
                "versionName" => "1.0",
                "versionCode" => 1,
                "getApplicationLabel" => "Spear Pins",
                _ => new AndroidJavaObject(),
            };
            return (T)answer;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }

    public enum TextureFormat
    {
        RGB24,
    }

    public class Texture2D : Object
    {
        readonly int width, height;
        byte[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads the screen, which is blank: nothing is rendered here.</summary>
        public void ReadPixels(Rect source, int destX, int destY) => pixels = new byte[width * height * 3];

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            using MemoryStream png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
    }

    public class ParticleSystem : Component
    {
        public void Stop()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume, pitch;

        public void Play() => Debug.Log("Sound: " + clip.name);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera, whereas Unity looks for an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>The iOS platform; present so that its namespace exists, not used on this device.</summary>
    public class GameCenterPlatform
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
        }

        public Vector2 referenceResolution;
        public ScaleMode uiScaleMode;
        public float matchWidthOrHeight;
    }
}
