// Stand-in for the Unity engine: only the members that the level selection scripts, the example and the
// tests call, each doing its small job. It is not the engine; there is no rendering, sound or device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Unlike Unity, which keeps the original's active state, this stub always makes the clone
        /// active. It also accepts only GameObjects.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var copy = ((GameObject)original).Copy(null);
            copy.name += "(Clone)";
            copy.SetActive(true);
            return copy;
        }

        /// <summary>
        /// Removal happens at once here, whereas Unity delays destruction until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.Remove();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            PlayerLoop.scene.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public Renderer renderer => components.OfType<Renderer>().FirstOrDefault();
        public AudioSource audio => components.OfType<AudioSource>().FirstOrDefault();
        public Collider collider => components.OfType<Collider>().FirstOrDefault();
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { active = active };
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            if (parent != null) copy.transform.parent = parent;
            foreach (var component in components) copy.components.Add(component.CopyFor(copy));
            foreach (var child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void Remove()
        {
            PlayerLoop.scene.Remove(this);
            foreach (var child in transform.children) child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => gameObject.renderer;
        public AudioSource audio => gameObject.audio;

        internal Component CopyFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            // Unlike Unity, a new parent does not remove the transform from its old parent's
            // children, and a null parent throws instead of detaching.
            set { parentTransform = value; value.children.Add(this); }
        }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never returns to false here, whereas in Unity it does once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    // A box at the transform's position, the transform's scale its size.
    public class Collider : Component { }

    public class Camera : Component
    {
        // Orthographic, one world unit a pixel, looking along +z.
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray { origin = new Vector3(position.x, position.y, transform.position.z), direction = new Vector3(0, 0, 1) };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default;
            foreach (var g in PlayerLoop.hittable)
            {
                float near = 0, far = distance;
                for (int i = 0; i < 3; i++)
                {
                    float half = g.transform.localScale[i] / 2, low = g.transform.position[i] - half - origin[i], high = low + 2 * half;
                    if (direction[i] == 0)
                    {
                        if (low > 0 || high < 0) near = float.PositiveInfinity;
                        continue;
                    }
                    float a = low / direction[i], b = high / direction[i];
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (near > far) continue;
                hitInfo.collider = g.collider;
                distance = near;
            }
            return hitInfo.collider != null;
        }
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float this[int index] => index == 0 ? x : index == 1 ? y : z;
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum KeyCode { Mouse0 }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        // Set by the host: whether it holds the left button, and where the mouse is (y from the bottom).
        public static bool mouseHeld;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        // True on the frame that the host's press starts.
        internal static bool mouseDown;

        /// <summary>
        /// Every key other than Mouse0 reads false in this stub.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 && mouseDown;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public static class Time
    {
        public static float timeScale = 1, time;
    }

    public class GUIStyle
    {
        public static GUIStyle none = new GUIStyle();
    }

    public static class GUI
    {
        // What this frame drew: the host's view of the screen.
        public static readonly List<(string name, Rect rect)> drawn = new List<(string, Rect)>();
        // A click that started this frame and that no button has taken yet.
        internal static bool click;

        public static void DrawTexture(Rect position, Texture image) => drawn.Add((image?.name, position));

        public static void Label(Rect position, string text) => drawn.Add((text, position));

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            DrawTexture(position, image);
            float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
            // Returns true on the frame the press starts, whereas Unity's GUI.Button reports a
            // click when the mouse is released over it.
            if (!click || x < position.x || x >= position.x + position.width || y < position.y || y >= position.y + position.height) return false;
            click = false;
            return true;
        }
    }

    // Kept in PlayerPrefs.json in the working folder: the player's saved state.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, JsonElement> saved;

        static Dictionary<string, JsonElement> Saved => saved ??= File.Exists(FileName)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FileName))
            : new Dictionary<string, JsonElement>();

        public static int GetInt(string key) => Saved.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;

        public static string GetString(string key) => Saved.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, object value)
        {
            Saved[key] = JsonSerializer.SerializeToElement(value);
            // Writes the file on every Set, whereas Unity writes PlayerPrefs to disk on Save or on
            // quit.
            File.WriteAllText(FileName, JsonSerializer.Serialize(Saved));
        }
    }

    public static class Application
    {
        // Kept for the host: the scene asked for, the link opened, and whether the game quit.
        public static string loadedLevelName, openedURL;
        public static bool hasQuit;

        /// <summary>
        /// Only records the name. Unlike Unity, no scene is loaded, so the current objects keep
        /// running.
        /// </summary>
        public static void LoadLevel(string name) { Debug.Log("LoadLevel " + name); loadedLevelName = name; }

        public static void Quit() { Debug.Log("Quit"); hasQuit = true; }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); openedURL = url; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    // Not a Unity API: the host's hook, running the scene's frames as the engine would.
    public static class PlayerLoop
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        // What a ray, and so a click, can hit.
        public static IEnumerable<GameObject> hittable => scene.Where(g => g.collider != null && g.activeInHierarchy);
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static bool held;

        // One frame: Start for new behaviours, Update, due Invokes, OnGUI; then game time moves on.
        public static void Frame(float seconds)
        {
            GUI.click = Input.mouseDown = Input.mouseHeld && !held;
            held = Input.mouseHeld;
            var live = Behaviours();
            foreach (var b in live.Where(started.Add)) Send(b, "Start");
            foreach (var b in live) Send(b, "Update");
            foreach (var due in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(due);
                if (scene.Contains(due.target.gameObject)) Send(due.target, due.method);
            }
            GUI.drawn.Clear();
            foreach (var b in Behaviours()) Send(b, "OnGUI");
            Time.time += seconds * Time.timeScale;
        }

        // Begins a fresh scene: no objects, invokes, time, input or recorded load, quit and link.
        public static void Reset()
        {
            scene.Clear();
            invokes.Clear();
            started.Clear();
            GUI.drawn.Clear();
            Time.time = 0;
            Input.mouseHeld = held = false;
            Application.loadedLevelName = Application.openedURL = null;
            Application.hasQuit = false;
        }

        static List<MonoBehaviour> Behaviours() =>
            scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Send(MonoBehaviour target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
    }
}
