/*
 * Stand-in for the game engine, not the engine: only the members that src/, example/ and tests/
 * call, so that the scripts run frame by frame as the engine runs them. No rendering, no collision
 * detection, no gravity: the host (example/) builds the scenes and reports keys, time and contacts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Audio { }
namespace UnityEngine.Rendering { }

namespace UnityEngine
{
    // The host's side: the build list, the live objects and one frame at a time.
    public static class Engine
    {
        public static (string name, Action build)[] scenes;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static string activeScene;
        static readonly List<Routine> routines = new List<Routine>();
        static int frameCount;
        internal static int? sceneToLoad;

        public static IEnumerable<GameObject> Objects => objects.Where(o => o).ToArray();

        // A fresh start: every object goes, kept or not, and the scene of that index is loaded.
        public static void Start(int index)
        {
            objects.ForEach(Object.Destroy);
            routines.Clear();
            Input.anyKeyDown = false;
            Load(index);
        }

        // An object that is not live: a prefab for Instantiate to copy.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            frameCount++;
            var behaviours = Live<MonoBehaviour>();
            // Awake for an object runs on the first frame after it is made, unlike Unity, which
            // calls it when the object is created or instantiated.
            foreach (var b in behaviours.Where(b => !b.started))
                Call(b, "Awake");
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate and Update run once each frame, even on a behaviour whose enabled is
            // false, unlike Unity, which skips disabled behaviours and can run FixedUpdate zero or
            // several times a frame.
            foreach (var b in Live<MonoBehaviour>())
                Call(b, "FixedUpdate");
            foreach (var rb in Live<Rigidbody2D>())
            {
                rb.transform.position = rb.position + rb.velocity * dt;
                rb.transform.rotation.angle += rb.angularVelocity * dt;
            }
            foreach (var b in Live<MonoBehaviour>())
                Call(b, "Update");
            foreach (var r in routines.ToArray())
            {
                if (!r.owner)
                    routines.Remove(r);
                else if (r.frame < frameCount && (r.wait -= dt) <= 0.0001f)
                    Step(r);
            }
            Input.anyKeyDown = false;
            if (sceneToLoad is int index)
                Load(index);
        }

        static void Load(int index)
        {
            sceneToLoad = null;
            objects.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
            objects.RemoveAll(o => !o);
            activeScene = scenes[index].name;
            scenes[index].build();
        }

        internal static T[] Live<T>() => objects.Where(o => o).SelectMany(o => o.components).OfType<T>().ToArray();

        internal static void Call(Component c, string method, params object[] args)
        {
            if (c)
                c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            r.frame = frameCount;
            if (r.routine.MoveNext())
                r.wait = r.routine.Current is WaitForSeconds w ? w.seconds : 0;
            else
                routines.Remove(r);
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float wait;
            public int frame;
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction takes effect at once, unlike Unity, which destroys objects at the end of the
        /// frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject g)
                g.components.ForEach(c => c.destroyed = true);
            if ((object)o != null)
                o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;

        public static T FindObjectOfType<T>() => Engine.Live<T>().FirstOrDefault();

        // A live copy of the original's GameObject with a copy of each component's fields.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            // The copy gets the name plus (Clone) but not the tag, unlike Unity; fields are copied
            // as they are, so a reference to the original's own components still points at the
            // original, where Unity redirects it to the copy.
            var copy = new GameObject(source.name + "(Clone)");
            copy.components.Clear();
            foreach (var c in source.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is TextMesh)
                AddComponent<MeshRenderer>();
            return c;
        }

        public T GetComponent<T>() => components.Where(c => c).OfType<T>().FirstOrDefault();

        /// <summary>
        /// A missing method is skipped silently, unlike Unity, whose default SendMessage logs an
        /// error when nothing receives the message.
        /// </summary>
        public void SendMessage(string method, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(b, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        /// <summary>
        /// With no parents, the local position is the position itself.
        /// </summary>
        public Vector3 localPosition { get => position; set => position = value; }

        public Vector3 up
        {
            get
            {
                double a = rotation.angle * Math.PI / 180;
                return new Vector3((float)-Math.Sin(a), (float)Math.Cos(a), 0);
            }
        }

        public void Rotate(Vector3 eulers) => rotation.angle += eulers.z;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public Vector2 position => transform.position;
        public float rotation => transform.rotation.angle;

        // Mass 1: an impulse adds to the velocity as it is.
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) => this.collider = collider;
        public Collider2D collider { get; }
        public Transform transform => collider.transform;
        public GameObject gameObject => collider.gameObject;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Starts at 0, unlike Unity's default of 5.
        /// </summary>
        public float orthographicSize;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Renderer : Component
    {
        public Bounds bounds;
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object { }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public enum TextAnchor { MiddleCenter }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component { }

    public class AudioClip : Object { }

    // The sound device: playing prints the clip's name.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume;
        public float pitch;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            Console.WriteLine("play " + clip.name);
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    // Only the angle about z, in degrees, matters in a 2D game.
    public struct Quaternion
    {
        public float angle;
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        public static bool anyKeyDown;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost when the process ends, unlike Unity, which saves
        /// them.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080, whatever the display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting; nothing shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => Engine.activeScene;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
