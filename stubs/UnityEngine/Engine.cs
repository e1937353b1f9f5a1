// Stand-in for the Unity engine (not Unity's code): camera, screen, clock, input, 2D physics,
// sprites, audio and web loading, as far as the game's scripts call them. Sound goes to the
// console, as the host's speakers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>An orthographic camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Takes the first enabled camera on an active object, in the order the host holds its
        /// objects, with no regard to tags, whereas Unity's Camera.main looks for an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        float unit => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1024 by 768 pixels, whereas Unity reports the size of the actual
        /// window or display.
        /// </summary>
        public static int width => 1024;
        public static int height => 768;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Unity smooths this over recent frames, but here it is just the last frame's time.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
    }

    public enum SystemLanguage { Chinese, Danish, Dutch, English, Finnish, French, German, Italian, Japanese, Korean, Norwegian, Polish, Portuguese, Russian, Spanish, Swedish, Turkish, Unknown }

    public static class Application
    {
        public static bool isMobilePlatform => false;

        /// <summary>The language of the machine's user interface; the host may set another.</summary>
        public static SystemLanguage systemLanguage { get; set; } = machineLanguage();

        public static void OpenURL(string url) => Console.WriteLine("browser opens " + url);

        static SystemLanguage machineLanguage()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            while (!culture.Parent.Equals(CultureInfo.InvariantCulture)) culture = culture.Parent;
            return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
        }
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public int fingerId;
        public TouchPhase phase;
    }

    /// <summary>The host sets the input before a frame; presses and releases last one frame.</summary>
    public static class Input
    {
        internal static readonly bool[] down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // The host is a desktop: no touches.
        public static Touch[] touches => new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        /// <summary>The enabled box colliders of active objects under the ray's point, nearest first.</summary>
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance)
        {
            // Looks only at BoxCollider2D, ignores the distance and the ray's direction, and tests
            // just the ray's origin point, whereas Unity tests every 2D collider along the ray.
            return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>())
                .Where(c => c.enabled && c.contains(ray.origin) && c.transform.position.z >= ray.origin.z)
                .OrderBy(c => c.transform.position.z).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        public static RaycastHit2D GetRayIntersection(Ray ray, float distance) => GetRayIntersectionAll(ray, distance).FirstOrDefault();
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        // Added to a sprite, the box takes the sprite's size.
        internal override void attached()
        {
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            if (sprite && sprite.sprite) size = sprite.sprite.size;
        }

        internal bool contains(Vector3 point)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            return Math.Abs(point.x - p.x) <= Math.Abs(size.x * s.x) / 2f && Math.Abs(point.y - p.y) <= Math.Abs(size.y * s.y) / 2f;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public int sortingOrder { get; set; }
        public virtual Bounds bounds => new Bounds();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = sprite ? sprite.size : Vector2.zero;
                return new Bounds { extents = new Vector3(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f, 0f) };
            }
        }
    }

    public enum TextureFormat { RGBA32, DXT1 }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        internal Vector2 size;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit) };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never gives null, whereas Unity's Shader.Find gives null for a name it has no shader
        /// for.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;

        public Material(Shader shader) { }
    }

    public static class Resources
    {
        /// <summary>An asset the host registered under that path, else null.</summary>
        public static Object Load(string path) => Host.assets.TryGetValue(path, out Object asset) ? asset : null;
    }

    public class ParticleSystem : Component
    {
        public void Stop()
        {
            if (this) Console.WriteLine("particles stop: " + name);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float end;
        int startFrame = -1;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        /// <summary>
        /// Pitch is only stored: isPlaying ends after the clip's length whatever the pitch, whereas
        /// in Unity pitch changes how fast the clip plays.
        /// </summary>
        public float pitch { get; set; } = 1f;
        public bool isPlaying => Time.time < end;

        public void Play()
        {
            // A restart in the same frame is heard once.
            if (startFrame != Host.frame) Console.WriteLine("sound: " + name);
            startFrame = Host.frame;
            end = Time.time + (clip ? clip.length : 0f);
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine("sound stops: " + name);
            end = 0f;
        }

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("sound: " + oneShot.name);
    }

    /// <summary>Reads the web-server stand-in at once; a coroutine that yields it waits a frame.</summary>
    public class WWW
    {
        readonly byte[] bytes;

        public string error { get; }
        public string text => bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);

        /// <summary>The image's size, read from a PNG's header.</summary>
        public Texture2D texture => new Texture2D(bigEndian(16), bigEndian(20), TextureFormat.RGBA32, false);

        public WWW(string url)
        {
            string e;
            bytes = Host.readWeb(url, out e);
            error = e;
        }

        int bigEndian(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>A UI element's place: pixels from the screen's centre.</summary>
    public class RectTransform : Component
    {
        public Vector2 anchoredPosition { get; set; }
    }
}
