// Stand-in for the Unity engine, which can't run here: only the members that the game's scripts
// and its console host call. No physics (the host says what touches what), no rendering,
// animation or sound output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// Here the components are compared exactly, unlike Unity, whose == treats vectors closer
        /// than 1e-5 as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Here the result never reaches max, because NextDouble stays below 1; Unity's float Range
        /// can return max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        internal static bool down, up;
        public static Vector3 mousePosition;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("open in browser: " + url);
        /// <summary>
        /// Here Quit only raises the flag that the host's read loop checks, whereas a Unity build
        /// closes the player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
        public static int loadedLevel => Engine.sceneIndex;
        public static void LoadLevel(int index) => Engine.pending = Engine.scenes[index].name;
    }

    /// <summary>Kept in PlayerPrefs.txt in the working folder, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;
        static Dictionary<string, int> Values => values ??= System.IO.File.Exists(FileName)
            ? System.IO.File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        /// <summary>
        /// Here every SetInt and DeleteAll rewrites the whole file at once, whereas Unity keeps
        /// changes in memory until PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        static void Save() => System.IO.File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
    }

    public class Object
    {
        public virtual string name { get; set; }
        /// <summary>
        /// Here the rotation argument is ignored, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position);
        /// <summary>At the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Engine.time + t));
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Here any string is accepted as a tag, and FindWithTag returns null for an unknown one;
        /// Unity throws when a tag is not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && !Engine.loading) Engine.Wake(this);
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in GetComponents<MonoBehaviour>()) Engine.Call(behaviour, methodName, value);
        }
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles;
        public Quaternion rotation;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Calls the method after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    public class Collider : Component { }
    public class Rigidbody : Component { public Vector3 velocity; }
    public class Material { public Color color; }
    public class Renderer : Component { public Material material = new Material(); }
    public class Animator : Component { public float speed = 1; }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (!AudioListener.pause) Console.WriteLine("sound: " + clip.name);
        }
    }

    /// <summary>
    /// Not Unity's API: what the console host uses to register and load scenes, run frames and
    /// move the pointer.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(GameObject gameObject, double due)> destroys = new List<(GameObject, double)>();
        internal static (string name, Action build)[] scenes;
        internal static int sceneIndex;
        internal static string pending;
        internal static bool loading;
        internal static double time;
        public static bool QuitRequested;
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>The scenes in build order, each with the code that builds it.</summary>
        public static void Register(params (string name, Action build)[] buildOrder) => scenes = buildOrder;

        /// <summary>The old scene's objects go, statics stay; the new scene's active objects wake.</summary>
        public static void Load(string name)
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            pending = null;
            sceneIndex = Array.FindIndex(scenes, s => s.name == name);
            loading = true;
            scenes[sceneIndex].build();
            loading = false;
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) Wake(o);
        }

        public static void Pointer(bool pressed, bool released, Vector3 position)
        {
            Input.down = pressed;
            Input.up = released;
            Input.mousePosition = position;
        }

        /// <summary>
        /// Starts, Updates, Invokes due, destroys due, then a pending scene load; true when a
        /// scene was loaded.
        /// </summary>
        public static bool Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var b in live.Where(b => !b.started && Alive(b))) { b.started = true; Call(b, "Start"); }
            foreach (var b in live.Where(b => b.started && Alive(b))) Call(b, "Update");
            foreach (var i in invokes.Where(i => i.due <= time + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (!i.behaviour.gameObject.destroyed) Call(i.behaviour, i.method);
            }
            foreach (var d in destroys.Where(d => d.due <= time + 1e-6).ToList())
            {
                destroys.Remove(d);
                Remove(d.gameObject);
            }
            Input.down = Input.up = false;
            if (pending == null) return false;
            Load(pending);
            return true;
        }

        static bool Alive(MonoBehaviour b) => !b.gameObject.destroyed && b.gameObject.activeInHierarchy;

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            foreach (var child in o.transform.children.ToList()) Remove(child.gameObject);
        }

        /// <summary>
        /// Calls a method by name, public or not, as Unity does; an exception is logged and the
        /// game goes on.
        /// </summary>
        public static void Call(MonoBehaviour behaviour, string method, object argument = null)
        {
            var m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { argument }, null);
            }
            catch (Exception e)
            {
                Console.WriteLine($"error in {behaviour.GetType().Name}.{method}: {e.Message}");
            }
        }

        internal static void Wake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (var b in o.GetComponents<MonoBehaviour>().Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var child in o.transform.children.ToList()) Wake(child.gameObject);
        }

        /// <summary>
        /// Copies an object with its components and children, active, at that position;
        /// references inside the copied hierarchy point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Copy(original, original.name + "(Clone)", map);
            foreach (var (from, to) in map.Where(p => p.Value is Component && !(p.Value is Transform)))
                for (var type = to.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(from);
                        field.SetValue(to, value != null && map.TryGetValue(value, out var mapped) ? mapped : value);
                    }
            copy.transform.position = position;
            // Here the copy is always made active, unlike Unity, where a copy of an inactive
            // object stays inactive. The scenes depend on this, since their prefabs are inactive
            // objects.
            copy.SetActive(true);
            return copy;
        }

        static GameObject Copy(GameObject original, string name, Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Skip(1))
            {
                var c = (Component)Activator.CreateInstance(component.GetType());
                c.gameObject = copy;
                copy.components.Add(c);
                map[component] = c;
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, child.name, map).transform.SetParent(copy.transform);
            return copy;
        }
    }
}
