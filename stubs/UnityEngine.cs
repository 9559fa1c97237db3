// Stand-in for the UnityEngine API that src/ calls; Unity itself is not to be had here. It keeps
// a small world of objects and runs it as Unity does, one frame at a time (Host.Frame, called by
// the start): the MonoBehaviour life cycle, coroutines, trigger checks, taps and keys. There is
// no renderer: the speaker and the phone's Java side print what they are asked to do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// No == overload here, so a destroyed object is still non-null, unlike Unity, where it
        /// compares equal to null.
        /// </summary>
        internal bool destroyed;

        /// <summary>Copies the whole object tree; fields that name a part of it name the copy.</summary>
        public static Object Instantiate(Object original)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = root.CopyTree(map);
            copy.name = root.name + "(Clone)";
            foreach (var part in map.Values)
                for (var type = part.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(part) is Object value && map.TryGetValue(value, out var mapped))
                            field.SetValue(part, mapped);
            copy.transform.parent = null;
            if (copy.activeInHierarchy) copy.Enable();
            return map[original];
        }

        /// <summary>
        /// Takes effect at once and sends no OnDisable or OnDestroy; Unity delays destruction to
        /// the end of the frame and calls both.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.parent = null;
                foreach (var part in go.Tree()) part.Remove();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.Remove();
            }
        }

        /// <summary>
        /// Empty body here; Unity keeps such an object alive when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        public static Object FindObjectOfType(Type type) =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);

        internal Object Copy() => (Object)MemberwiseClone();
        internal virtual void Remove() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Renderer renderer => GetComponent<Renderer>();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Enable();
            return component;
        }

        /// <summary>Awake (the first time) and OnEnable, or OnDisable, for the scripts of the
        /// objects whose activity in the hierarchy this changes.</summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was == activeInHierarchy) return;
            if (value) Enable();
            else foreach (var script in ActiveScripts().ToList()) script.Send("OnDisable");
        }

        /// <summary>
        /// Matches the name only; Unity's Find also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        /// <summary>
        /// A method no script has is silently skipped; Unity's default SendMessage logs an error
        /// when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var script in GetComponents<MonoBehaviour>()) script.Send(methodName, value);
        }

        internal void Enable()
        {
            foreach (var script in ActiveScripts().ToList()) script.Enable();
        }

        IEnumerable<MonoBehaviour> ActiveScripts() =>
            GetComponents<MonoBehaviour>().Concat(transform.children.Where(c => c.gameObject.active).SelectMany(c => c.gameObject.ActiveScripts()));

        internal IEnumerable<Object> Tree() =>
            new Object[] { this }.Concat(components).Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Host.behaviours.Add(behaviour);
            return component;
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = (GameObject)Copy();
            map[this] = copy;
            copy.components = new List<Component>();
            foreach (var component in components)
            {
                var part = (Component)component.Copy();
                if (part is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                map[component] = copy.Attach(part);
            }
            copy.transform = (Transform)map[transform];
            copy.transform.children = transform.children.Select(c => c.gameObject.CopyTree(map).transform).ToList();
            Host.objects.Add(copy);
            return copy;
        }

        internal override void Remove()
        {
            base.Remove();
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Camera camera => GetComponent<Camera>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Renderer renderer => GetComponent<Renderer>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            // Keeps localPosition, so the world position shifts with the new parent; Unity's
            // parent setter keeps the world position instead.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Adds parent offsets only, ignoring rotation and scale, which Unity applies.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// Adds straight to localPosition with no regard to rotation; Unity's default moves along
        /// the object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation) => localPosition += translation;
        public void Rotate(Vector3 eulerAngles) => localEulerAngles += eulerAngles;
        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (coroutine.Step()) Host.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines() => Host.coroutines.RemoveAll(c => c.owner == this);

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        /// <summary>Calls the message of that name, public or private, if the script has it.</summary>
        internal void Send(string method, object value = null)
        {
            var found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found == null || destroyed) return;
            found.Invoke(this, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal bool Live => !destroyed && gameObject.activeInHierarchy;

        internal override void Remove()
        {
            base.Remove();
            Host.behaviours.Remove(this);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        int frame;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Runs the body up to its next yield; false once it has ended.</summary>
        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            frame = Host.frameCount;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        internal bool Tick() =>
            owner.Live && (frame == Host.frameCount || Time.time < resumeAt || Step());
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The world that the stand-in runs, and the calls by which the start plays the host.</summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }

        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();
        public static GameObject FindAny(string name) => objects.FirstOrDefault(o => o.name == name);

        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            touching.Clear();
            keys.Clear();
            frameCount = 0;
            quitRequested = false;
            Time.time = 0;
            Random.generator = new System.Random(1);
            PlayerPrefs.values = null;
        }

        public static void PressKey(KeyCode key) => keys.Add(key);

        public static void Tap(GameObject target)
        {
            if (target.activeInHierarchy && target.GetComponent<Collider>() != null) target.SendMessage("OnMouseDown");
        }

        public static void Frame()
        {
            Time.time += 1f / 60;
            frameCount++;
            foreach (var script in behaviours.ToList())
                if (!script.started && script.Live)
                {
                    script.started = true;
                    script.Send("Start");
                }
            CheckTriggers();
            foreach (var script in behaviours.ToList())
                if (script.started && script.Live) script.Send("Update");
            foreach (var coroutine in coroutines.ToList())
                if (!coroutine.Tick()) coroutines.Remove(coroutine);
            keys.Clear();
        }

        /// <summary>
        /// Any two active colliders overlapping in x and y trigger, whatever their z, and only
        /// OnTriggerEnter is sent; Unity needs a Rigidbody on one of them and also sends Stay and
        /// Exit.
        /// </summary>
        static void CheckTriggers()
        {
            var colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
            var entered = now.Where(pair => !touching.Contains(pair)).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnTriggerEnter", b);
                if (b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnTriggerEnter", a);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Advances a fixed 1/60 second per frame here; Unity's Time.time follows real elapsed
        /// time.
        /// </summary>
        public static float time { get; internal set; }
    }

    public static class Random
    {
        /// <summary>
        /// Fixed seed 1, so runs repeat; Unity seeds its generator differently at each start.
        /// </summary>
        internal static System.Random generator = new System.Random(1);
        public static int Range(int min, int max) => generator.Next(min, max);
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
    }

    public enum KeyCode { Escape, Home }

    public enum RuntimePlatform { Android }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        static string dataPath = Path.Combine(AppContext.BaseDirectory, "persistentData");

        /// <summary>
        /// Always Android here; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string loadedLevelName { get; set; }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }

        public static void Quit() => Host.quitRequested = true;
    }

    /// <summary>Kept in a file in persistentDataPath, read on first use, written on each SetInt.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values => values ??= !File.Exists(FilePath)
            ? new Dictionary<string, int>()
            : File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        /// <summary>
        /// Unity itself writes prefs to disk only on PlayerPrefs.Save or at quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        /// <summary>An AudioClip named after the file of that name in the Resources folder.</summary>
        public static Object Load(string path)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            return Directory.Exists(folder) && Directory.EnumerateFiles(folder, path + ".*").Any() ? new AudioClip(path) : null;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        /// <summary>
        /// Stored but never acted on; Unity plays the clip when a source with this set wakes.
        /// </summary>
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("play " + clip?.name + " at " + volume);
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip sound) => Debug.Log("sound " + sound?.name + " at " + volume);
    }

    public class Camera : Component
    {
        public float pixelWidth => Screen.width;
        public float pixelHeight => Screen.height;
    }

    public class Collider : Component
    {
        public Vector3 size;

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field set by whoever builds the object; Unity computes bounds from the mesh and
        /// transform.
        /// </summary>
        public Bounds bounds;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Images are kept as the PNG file they were read from.</summary>
    public class Texture2D : Object
    {
        readonly byte[] png;
        internal Texture2D(byte[] png) => this.png = png;
        public byte[] EncodeToPNG() => png;
    }

    public class WWW
    {
        public readonly Texture2D texture;
        /// <summary>
        /// Reads a local file at once; Unity's WWW fetches the URL asynchronously.
        /// </summary>
        public WWW(string url) => texture = new Texture2D(File.ReadAllBytes(url));
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) => menuItem = itemName;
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => "(" + Round(x) + ", " + Round(y) + ", " + Round(z) + ")";

        /// <summary>Two places, as Unity prints a vector; adding 0 turns -0 into 0.</summary>
        public static float Round(float value) => MathF.Round(value, 2) + 0f;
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

        public static Color operator +(Color c, Color d) => new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a);
        public static Color operator -(Color c, Color d) => new Color(c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a);
    }

    /// <summary>The phone's Java side: each call prints the method and its arguments.</summary>
    public class AndroidJavaObject
    {
        readonly string javaName;
        public AndroidJavaObject(string className) => javaName = className;

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject => (T)new AndroidJavaObject(javaName + "." + fieldName);
        public void Call(string methodName, params object[] args) => Debug.Log("android " + javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
