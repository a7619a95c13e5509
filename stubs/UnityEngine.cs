// Plain stand-in for the Unity engine: not Unity, only the members this project's scripts call,
// plus the host's part (Engine) that a loaded scene gets from Unity: frames, Awake, Start, Update,
// coroutines, input and the calls to Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// This makes an empty object named after the original plus (Clone), with none of the
        /// original's components. Unity's Instantiate copies the whole object with its components.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// Destruction takes effect at once, both for == null and for Engine.objects. Unity
        /// destroys an object at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                go.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(go);
            }
        }

        // Unity's rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string tag;
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// This matches inactive objects too and gives null for a tag no object has. Unity searches
        /// active objects only and throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(go => go.tag == tag);

        /// <summary>
        /// A method that no component has is skipped silently here. Unity's SendMessage logs an
        /// error by default when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName) => components.ForEach(c => Engine.Call(c, methodName));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.routine == routine);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public struct Quaternion
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new();
        // The state last asked for by Play; the host fires its animation events.
        public int state;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void Play(int stateNameHash) => state = stateNameHash;
        /// <summary>
        /// string.GetHashCode in .NET differs from one run to the next, so these hashes match only
        /// within one process, unlike Unity's fixed hash.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        private bool playing;

        // A disabled source stops.
        public new bool enabled
        {
            get => base.enabled;
            set => playing = (base.enabled = value) && playing;
        }

        public bool isPlaying => playing;

        public void Play() => playing = enabled;

        /// <summary>
        /// The volume is ignored and the object made here is never destroyed. Unity destroys it
        /// once the clip has played.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var source = new GameObject("One shot audio").AddComponent<AudioSource>();
            source.transform.position = position;
            source.clip = clip;
            source.Play();
        }
    }

    public class Camera : Behaviour
    {
        public float aspect;
        public static Camera main => Engine.objects.Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // Plain: screen x, y stand as world x, y at the camera's depth.
        public Vector3 ScreenToWorldPoint(Vector3 position) => new(position.x, position.y, transform.position.z);
    }

    public enum ScreenOrientation { LandscapeLeft, Portrait }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // Set by the host for the frame; cleared when the frame ends.
        public static Touch[] touches = Array.Empty<Touch>();
        public static readonly HashSet<KeyCode> keysDown = new();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Touches(Vector2 point, float radius) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;

        internal override bool Touches(Vector2 point, float radius)
        {
            var c = transform.position;
            float dx = Math.Max(Math.Abs(point.x - c.x) - size.x / 2, 0);
            float dy = Math.Max(Math.Abs(point.y - c.y) - size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius;

        internal override bool Touches(Vector2 point, float r) =>
            Vector3.Distance(point, new Vector3(transform.position.x, transform.position.y, 0)) <= radius + r;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius) =>
            Engine.objects.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<Collider2D>())
                .FirstOrDefault(c => c.enabled && c.Touches(point, radius));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // What was asked, for the host to read; nothing is quit or opened.
        public static bool quitAsked;
        public static string openedURL;

        public static void Quit() => quitAsked = true;
        public static void OpenURL(string url) => openedURL = url;
    }

    public static class Time
    {
        public static float deltaTime = 1f / 60;
    }

    public class WaitForSeconds(float seconds)
    {
        internal readonly float seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute(string header) : Attribute
    {
        public readonly string header = header;
    }

    /// <summary>The host's part: frames, messages and coroutines, as Unity runs a loaded scene.</summary>
    public static class Engine
    {
        // The scene's live objects, in the order they were made.
        public static readonly List<GameObject> objects = new();
        internal static readonly List<MonoBehaviour> behaviours = new();
        internal static readonly List<(IEnumerator routine, double due)> routines = new();
        private static double now;

        /// <summary>One frame of 1/60 s: Awake, Start, Update, then the coroutines that are due.</summary>
        public static void Frame()
        {
            now += Time.deltaTime;
            foreach (var b in Live().Where(b => !b.awake).ToList())
            {
                b.awake = true;
                Call(b, "Awake");
            }
            foreach (var b in Live().Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Live().ToList())
                Call(b, "Update");
            foreach (var r in routines.Where(r => r.due <= now + 1e-6).ToList())
            {
                routines.Remove(r);
                Run(r.routine);
            }
            Input.touches = Array.Empty<Touch>();
            Input.keysDown.Clear();
        }

        /// <summary>Frames until that much engine time has passed.</summary>
        public static void Wait(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end)
                Frame();
        }

        /// <summary>Destroys every object, for a new scene.</summary>
        public static void Clear()
        {
            objects.ToList().ForEach(Object.Destroy);
            behaviours.Clear();
            routines.Clear();
            Application.quitAsked = false;
            Application.openedURL = null;
        }

        private static IEnumerable<MonoBehaviour> Live() =>
            behaviours.Where(b => !b.destroyed && b.gameObject.activeSelf);

        // Runs a coroutine to its next yield and keeps it until that yield is due.
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, now + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        // Engine messages are private methods found by name, as Unity finds them.
        internal static void Call(object target, string method)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m != null)
                {
                    m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
