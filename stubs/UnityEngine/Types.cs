// Stand-in for the Unity engine: values, input, prefs, resources and built-in components, written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static int Range(int min, int max) => generator.Next(min, max);
        /// <summary>
        /// The float overload never returns max here, since NextDouble stays below 1, whereas
        /// Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { J }
    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The host sets what is pressed, held and touched for the next frame.
    public static class Input
    {
        public static HashSet<string> Down = new HashSet<string>(), Held = new HashSet<string>();
        public static bool MouseDown;
        public static List<Touch> Touches = new List<Touch>();
        /// <summary>
        /// Any non-blank name counts as a key here, whereas Unity throws ArgumentException for a
        /// name it does not recognize.
        /// </summary>
        public static bool GetKeyDown(string name) => Down.Contains(Known(name));
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key.ToString().ToLower());
        public static bool GetKey(string name) => GetKeyDown(name) || Held.Contains(name);
        // A key is named by its character or by a word such as "space"; a blank name is unknown.
        static string Known(string name) =>
            string.IsNullOrWhiteSpace(name) ? throw new ArgumentException("Input Key named: " + name + " is unknown") : name;
        /// <summary>
        /// Only button 0 is modeled here, so other buttons always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && MouseDown;
        public static bool anyKeyDown => Down.Count > 0 || MouseDown;
        public static int touchCount => Touches.Count;
        public static Touch GetTouch(int index) => Touches[index];
    }

    public static class Screen
    {
        /// <summary>
        /// The height is fixed at 1080 here rather than read from the actual display as in Unity.
        /// </summary>
        public static int height = 1080;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static bool isMobilePlatform, HasQuit;
        /// <summary>
        /// Quit only sets HasQuit here and the process keeps running, unlike a built Unity player,
        /// which closes.
        /// </summary>
        public static void Quit() => HasQuit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in this dictionary for the life of the process, whereas Unity saves them
        /// between runs.
        /// </summary>
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // A prefab file holds one object a line, indented two spaces a level:
        // its name, then "-" when hidden, component type names, and field=value for the component before it.
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".txt")) return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
            var levels = new List<GameObject>();
            // A path with neither a .txt nor a .prefab file throws FileNotFoundException here,
            // where Unity's Resources.Load returns null.
            foreach (string line in File.ReadAllLines(file + ".prefab"))
            {
                if (line.Trim() == "" || line.StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart().Length) / 2;
                string[] words = line.Trim().Split(' ');
                var go = new GameObject(words[0]);
                GameObject.all.Remove(go);
                Component last = go.transform;
                foreach (string word in words.Skip(1))
                {
                    string[] pair = word.Split('=');
                    if (word == "-") go.SetActive(false);
                    else if (pair.Length == 2)
                    {
                        var field = last.GetType().GetField(pair[0]);
                        field.SetValue(last, Convert.ChangeType(pair[1], field.FieldType));
                    }
                    else last = go.AddComponent(ComponentType(word));
                }
                if (depth > 0) go.transform.parent = levels[depth - 1].transform;
                levels.RemoveRange(depth, levels.Count - depth);
                levels.Add(go);
            }
            return levels[0];
        }

        static Type ComponentType(string name) => AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
            .SelectMany(a => a.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Play(string animation) => isPlaying = true;
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force * (1 / mass);
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }
}
