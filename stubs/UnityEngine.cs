// Stand-in for the Unity engine, not the engine itself: one scene at a time of plain objects,
// frames on a fixed clock, coroutines, scene loads, preferences and the log, with only the members
// the game's scripts call. Engine holds the host's side: scenes, frames and keys. Nothing is drawn;
// what a player would see or hear is printed through Debug.Log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        const double Step = 0.1;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> destroyed = new List<Object>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static AsyncOperation loading;
        internal static string scene = "";
        internal static bool building;
        internal static double clock;
        static int frame;

        public static bool Quitting { get; internal set; }
        public static bool Pending => routines.Count > 0 || loading != null;
        public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null && !g.asset && g.activeSelf).ToList();

        public static void AddScene(string name, Action build) => scenes[name] = build;

        // A GameObject held as an asset outside every scene, for Instantiate to copy.
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        // Starts afresh: everything goes, the clock is set back, and the first scene loads.
        public static void Start(string firstScene)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
                DestroyNow(g);
            routines.Clear();
            destroyed.Clear();
            keys.Clear();
            loading = null;
            Quitting = false;
            frame = 0;
            clock = 0;
            Load(firstScene);
        }

        public static void Press(KeyCode key) => keys.Add(key);

        public static void RunUntilIdle(Action eachFrame = null)
        {
            do
            {
                Frame();
                eachFrame?.Invoke();
            } while (Pending && !Quitting);
        }

        public static void Frame()
        {
            clock = ++frame * Step;
            if (loading != null && loading.allowSceneActivation)
            {
                AsyncOperation op = loading;
                loading = null;
                Load(op.scene);
                op.isDone = true;
            }
            List<MonoBehaviour> live = objects.Where(g => g.InScene)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b && b.gameObject.activeInHierarchy))
                Call(b, "Update");
            StopDeadCoroutines();
            foreach (Coroutine r in routines.ToList())
                if (routines.Contains(r) && r.frame < frame && r.ready())
                    Resume(r);
            while (destroyed.Count > 0)
            {
                Object o = destroyed[0];
                destroyed.RemoveAt(0);
                DestroyNow(o);
            }
            keys.Clear();
        }

        static void Load(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept && !g.asset).ToList())
                DestroyNow(g);
            scene = name;
            building = true;
            scenes[name]();
            building = false;
            Debug.Log("Scene loaded: " + name);
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
                Awake(g);
        }

        internal static bool KeyDown(KeyCode key) => keys.Contains(key);

        internal static void Destroy(Object o) => destroyed.Add(o);

        internal static void DestroyNow(Object o)
        {
            if (!o)
                return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform)
                    DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList())
                    DestroyNow(c);
                g.transform.SetParent(null);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b && b.awoken)
                    Call(b, "OnDestroy");
            }
            o.destroyed = true;
        }

        // Awake, once, on each script of an active object in the scene and its active children.
        internal static void Awake(GameObject g)
        {
            if (building || !g.InScene)
                return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (Transform child in g.transform)
                Awake(child.gameObject);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component made = copy.AddComponent(c.GetType());
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            f.SetValue(made, f.GetValue(c));
            }
            foreach (Transform child in original.transform)
                Clone(child.gameObject, copy.transform);
            return copy;
        }

        // Calls a script's method by name, public or not, as Unity calls its messages; an
        // IEnumerator that comes back runs as a coroutine. Returns whether the method was there.
        internal static bool Call(Component target, string name, object arg = null)
        {
            MethodInfo m = null;
            for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            if (m == null)
                return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg == null && ps[0].IsOptional ? ps[0].DefaultValue
                    : arg is string s && ps[0].ParameterType != typeof(string) ? Convert.ChangeType(s, ps[0].ParameterType, CultureInfo.InvariantCulture) : arg };
                if (m.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour b)
                    b.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Resume(r);
            return r;
        }

        // Coroutines stop when their object is destroyed or deactivated.
        internal static void StopDeadCoroutines() => routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => ReferenceEquals(r.owner, owner));

        static void Resume(Coroutine r)
        {
            bool more = false;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            object wait = r.routine.Current;
            double until = clock + ((wait as WaitForSeconds)?.seconds ?? 0);
            r.frame = frame;
            // A yielded Coroutine counts as ready on the next frame, like null, so unlike Unity
            // the caller does not wait for the nested coroutine to finish.
            r.ready = wait is AsyncOperation op ? () => op.isDone : () => clock >= until;
        }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>
        /// Marks the root of the object's hierarchy as kept even when called for a child, which
        /// Unity ignores with a warning, acting only on root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).Root.kept = true;

        public static Object FindObjectOfType(Type type) =>
            Engine.objects.Where(g => g.InScene).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        public static T Instantiate<T>(T original) where T : Object
        {
            bool wasBuilding = Engine.building;
            Engine.building = true;
            // Only a GameObject can be copied here: passing a component throws
            // InvalidCastException, where Unity copies its GameObject and returns the copied
            // component.
            GameObject copy = Engine.Clone((GameObject)(Object)original, null);
            copy.name += "(Clone)";
            Engine.building = wasBuilding;
            Engine.Awake(copy);
            return (T)(Object)copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, kept;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        // Active and in the scene, not part of a prefab.
        internal bool InScene => activeInHierarchy && !Root.asset;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent, unlike Unity.
            activeSelf = value;
            Engine.Awake(this);
            Engine.StopDeadCoroutines();
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            Engine.Awake(this);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// A name with a slash is matched whole, where Unity reads it as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => g.name == name && g.InScene);

        /// <summary>
        /// A tag nothing uses gives an empty array, unlike Unity, which throws for a tag that is
        /// not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.InScene).ToArray();

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        bool Broadcast(string methodName, object parameter)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                // Every component is tried, not only MonoBehaviours as in Unity, and Engine.Call
                // converts a string argument to the method's parameter type, which Unity's
                // messages do not.
                foreach (Component c in components.ToList())
                    received |= Engine.Call(c, methodName, parameter);
                foreach (Transform child in transform)
                    received |= child.gameObject.Broadcast(methodName, parameter);
            }
            return received;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent => parentTransform;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            // worldPositionStays is ignored and localScale is left as it is, where Unity adjusts
            // local values to keep the world ones.
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal Func<bool> ready;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(message + "", LogType.Log);
        public static void LogWarning(object message) => Write(message + "", LogType.Warning);
        public static void LogError(object message) => Write(message + "", LogType.Error);
        public static void LogException(Exception exception) => Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);

        static void Write(string message, LogType type, string stackTrace = "")
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            Application.Report(message, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static int targetFrameRate;

        internal static void Report(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        public static AsyncOperation LoadLevelAsync(string name) => SceneManager.LoadSceneAsync(name);

        public static void Quit()
        {
            Debug.Log("Application quit");
            Engine.Quitting = true;
        }
    }

    // Kept in a JSON file under the user's local application data, one per program.
    public static class PlayerPrefs
    {
        class Store
        {
            /// <summary>
            /// Ints and strings sit in separate maps, so one key can hold one of each, where Unity
            /// keeps a single value per key.
            /// </summary>
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "unity-stand-in", (Assembly.GetEntryAssembly()?.GetName().Name ?? "player") + ".prefs.json");
        static Store store;
        static Store Data => store ??= File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();

        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            // Each change is written to the file at once, where Unity writes on Save or when the
            // application quits.
            Data.Ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.Strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(Data));
        }
    }

    public static class Time
    {
        /// <summary>
        /// Simulated time, 0.1 s per Engine.Frame, not the wall clock Unity reads.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.clock;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.KeyDown(key);
    }

    public enum KeyCode { Escape }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Vibrate");
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name, not the device-derived identifier Unity gives.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class Resources
    {
        // Each image file in the Resources folder beside the program, under path, named after the file.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder))
                return new T[0];
            // Every image file becomes a Sprite cast to T, so any T other than Sprite or Object
            // throws, where Unity returns only assets of type T.
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Order()
                .Where(f => new[] { ".png", ".jpg", ".jpeg" }.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .Select(f => (T)(Object)new Sprite { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public AudioClip clip;

        public void Play() => Debug.Log("Sound: " + (clip ? clip.name : name) + " at volume " + volume.ToString(CultureInfo.InvariantCulture));
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static Color white => new Color(1f, 1f, 1f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color yellow => new Color(1f, 0.92f, 0.016f);
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
        public static void LoadScene(string name) => LoadSceneAsync(name);
        public static AsyncOperation LoadSceneAsync(string name) => Engine.loading = new AsyncOperation { scene = name };
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public bool IsActive() => gameObject.activeInHierarchy;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component { }
}
