// Stand-in for the Unity engine (not Unity): the members of UnityEngine that the game's
// scripts call, doing their work on plain objects. The frame loop is in Host.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Host.Copy(original, null);
            copy.transform.localEulerAngles = new Vector3(0, 0, rotation.angle);
            copy.transform.position = position;
            Host.Wake(copy);
            return copy;
        }

        public static void Destroy(GameObject obj, float t) => Host.destroys.Add((obj, Host.time + t));
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, template, destroyed;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Host.scene.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;

        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable and OnDisable, which this stub
        /// never calls.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Host.Wake(this);
            return component;
        }

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.scene.Where(g => g.tag == tag && Host.Shown(g)).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>
        /// This is a shallow copy, so arrays and lists stay shared with the original, and
        /// references to objects in the copied hierarchy still point at the original's. Unity's
        /// Instantiate copies serialized arrays and remaps those references to the copies.
        /// </summary>
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    // World positions; a child moves with its parent.
    public sealed class Transform : Component
    {
        Vector3 place;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            get => place;
            set
            {
                var move = value - place;
                place = value;
                foreach (var child in children) child.position += move;
            }
        }

        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
            }
        }

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        // Along its own rotation, as Space.Self.
        public void Translate(Vector3 v)
        {
            double angle = localEulerAngles.z * Math.PI / 180;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            position += new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    // A 2D game turns only about z.
    public struct Quaternion
    {
        internal float angle;

        public static Quaternion identity => default;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s here; Unity's deltaTime is the time the last frame
        /// actually took.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// The maximum is never returned here, because NextDouble stays below 1; Unity's float
        /// Range includes it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(string name) => Host.held.Contains(name);
        public static bool GetKeyDown(string name) => Host.pressed.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(key.ToString().ToLowerInvariant());
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLowerInvariant());
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerPrefs.Save();
            Host.QuitRequested = true;
        }
    }

    // Kept in the file Host.PrefsPath names: read at first use, written by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        internal static void Forget() => prefs = null;

        static Dictionary<string, object> All()
        {
            if (prefs != null) return prefs;
            prefs = new Dictionary<string, object>();
            if (File.Exists(Host.PrefsPath))
                foreach (var line in File.ReadAllLines(Host.PrefsPath))
                {
                    var part = line.Split('\t');
                    prefs[part[0]] = part[1] == "int" ? (object)int.Parse(part[2], CultureInfo.InvariantCulture) : float.Parse(part[2], CultureInfo.InvariantCulture);
                }
            return prefs;
        }

        public static int GetInt(string key, int defaultValue) => All().TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => All().TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => All()[key] = value;
        public static void SetFloat(string key, float value) => All()[key] = value;
        public static void DeleteKey(string key) => All().Remove(key);
        public static void DeleteAll() => All().Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.PrefsPath)));
            File.WriteAllLines(Host.PrefsPath, All().Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;

        // No sound device here: the clip is chosen, nothing is heard.
        public void Play() { }
    }
}
