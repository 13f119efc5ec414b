// Stand-in for the Unity engine (UnityEngine): the members that the game's scripts and the example call,
// and the engine's part: Awake, Start, frames and coroutines, driven through Engine.Frame.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static Action nextFrame;

        /// <summary>A fresh start of the player: no objects, no coroutines, no saved prefs.</summary>
        public static void Reset()
        {
            objects.Clear();
            running.Clear();
            nextFrame = null;
            PlayerPrefs.keys.Clear();
        }

        /// <summary>Runs one frame of the given length: what waited for it, Start where due, then one step of each coroutine.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            var resuming = running.ToArray();
            var waiting = nextFrame;
            nextFrame = null;
            waiting?.Invoke();
            foreach (var behaviour in objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()))
            {
                // Only activeInHierarchy is checked: this stub has no enabled flag, whereas Unity
                // also waits to call Start on a disabled component until it is enabled.
                if (behaviour.gameObject.activeInHierarchy && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (var coroutine in resuming)
            {
                // The yielded value is never looked at, so every coroutine advances exactly one
                // step per frame and a yielded WaitForSeconds lasts one frame; Unity resumes only
                // once the yielded instruction completes.
                if (running.Contains(coroutine) && !coroutine.routine.MoveNext())
                    running.Remove(coroutine);
            }
        }

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour behaviour && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        static void Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
    }

    public class Object
    {
        public string name;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal Transform parent;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public void SetParent(Transform parent) => this.parent = parent;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = this };
            if (routine.MoveNext())
                Engine.running.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => Engine.running.Remove(coroutine);
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.name = name;
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
                Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            foreach (GameObject active in Engine.objects.Where(o => o.activeInHierarchy).ToArray())
                active.components.ForEach(Engine.Awake);
            Engine.running.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }
    }

    public readonly record struct Vector3(float x, float y, float z);

    public readonly record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform { get; internal set; } = OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer
            : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
    }

    /// <summary>Saved keys, kept in memory.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> keys = new Dictionary<string, int>();
        public static bool HasKey(string key) => keys.ContainsKey(key);
        public static void SetInt(string key, int value) => keys[key] = value;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Animator : Component
    {
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
    }

    public class MeshRenderer : Component
    {
        public int sortingOrder;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false by itself when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Serves the files of the Resources folder that the build copies beside the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new T { text = File.ReadAllText(file) } : null;
        }
    }
}
