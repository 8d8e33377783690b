// Stand-in for the Unity engine's built-in components and services the game's scripts call:
// camera, renderers, colliders and raycasts, audio, animator, particles, GUI, logging,
// application and player prefs. No rendering and no sound output: components keep the state the
// scripts set and read back (sprite, colour, sorting order, playing or not).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Components keep whatever scripts set and give it back, with no rendering or sound. Collider
    /// and sprite bounds come from the transform and a size. The camera maps between screen and
    /// world positions. Physics.Raycast walks every active object on the mask and slab-tests each
    /// enabled BoxCollider's bounds to find the nearest hit.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        float? aspectSet;
        public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// This assumes an orthographic camera with no rotation; Unity also handles perspective and
        /// rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { DXT1 }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        /// <summary>
        /// This is always 100 here; in Unity it is the value passed to Sprite.Create, which
        /// defaults to 100.
        /// </summary>
        public float pixelsPerUnit => 100;

        /// <summary>
        /// The pivot is ignored here, unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { rect = rect, name = texture.name };
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        /// <summary>The sprite's rectangle (pixels / 100) placed by the transform; zero depth.</summary>
        public Bounds bounds => sprite == null ? new Bounds(transform.position, Vector3.zero)
            : Bounds.Around(transform, new Vector3(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit, 0));
    }

    public sealed class SkinnedMeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public override Bounds bounds => Bounds.Around(transform, size);
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds => Bounds.Around(transform, new Vector3(size.x, size.y, 0));
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public override Bounds bounds => Bounds.Around(transform, new Vector3(radius * 2, radius * 2, 0));
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics
    {
        /// <summary>The nearest active, enabled BoxCollider on a layer of the mask that the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // Only BoxCollider is tested, and a ray that starts inside a box hits it at distance
            // 0; Unity tests every collider type and skips colliders the ray starts inside.
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (var go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var col in go.components.OfType<BoxCollider>())
                {
                    if (!col.enabled || !Slab(origin, d, col.bounds, out float t) || t > maxDistance || t >= best) continue;
                    best = t;
                    hitInfo = new RaycastHit { collider = col };
                }
            }
            return best != float.MaxValue;
        }

        static bool Slab(Vector3 o, Vector3 d, Bounds b, out float tEnter)
        {
            float t0 = 0, t1 = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < lo[i] || os[i] > hi[i]) { tEnter = 0; return false; }
                    continue;
                }
                float a = (lo[i] - os[i]) / ds[i], c = (hi[i] - os[i]) / ds[i];
                t0 = Math.Max(t0, Math.Min(a, c));
                t1 = Math.Min(t1, Math.Max(a, c));
            }
            tEnter = t0;
            return t0 <= t1;
        }
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake;
        bool playing;
        /// <summary>The last clip given to PlayOneShot (no sound card: kept for reading back).</summary>
        public AudioClip lastOneShot;

        /// <summary>
        /// This stays true after Play until Stop or deactivation, because no clip ever ends; in
        /// Unity it turns false when a non-looping clip finishes.
        /// </summary>
        public bool isPlaying => playing && enabled && gameObject.activeInHierarchy;
        public void Play() => playing = true;
        public void Stop() { playing = false; lastOneShot = null; }
        public void PlayOneShot(AudioClip oneShot) => lastOneShot = oneShot;

        void OnEnable() { if (playOnAwake) playing = true; }
        void OnDisable() => playing = false;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>The state last played (no animation is run).</summary>
        public string currentState = "";
        public void Play(string stateName) => currentState = stateName;
    }

    public sealed class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        /// <summary>Colour of the last drawn texture (nothing is drawn).</summary>
        public static Color lastDrawnColor { get; private set; }
        public static void DrawTexture(Rect position, Texture image) => lastDrawnColor = color;
    }

    /// <summary>The GUI event being handled: the host's one OnGUI call a frame is the repaint.</summary>
    public sealed class Event
    {
        /// <summary>
        /// This is never null here; in Unity it is null outside OnGUI.
        /// </summary>
        public static Event current { get; } = new Event();
        public EventType type => EventType.Repaint;
    }

    public enum EventType { Repaint }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("[error] " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// This value is fixed; Unity reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// Kept in a plain text file, one key a line: "name type value" (type int, float or string),
    /// in playerprefs.txt in the working folder or the file named by env PLAYERPREFS_FILE.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != "" ? p : "playerprefs.txt";

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Trim().Split(new[] { ' ' }, 3);
                    if (parts.Length < 3) continue;
                    if (parts[1] == "int") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    else if (parts[1] == "float") values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                    else values[parts[0]] = parts[2];
                }
                return values;
            }
        }

        /// <summary>Host API: forget what was read so the file is read again.</summary>
        public static void Reload() => values = null;

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once; Unity saves on PlayerPrefs.Save or on
            // quit.
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + " " +
                (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + " " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        /// <summary>Every key and value, as the host's prefs command lists them.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All => Values.OrderBy(kv => kv.Key, StringComparer.Ordinal);
    }
}
