// Stand-in for the Unity engine (UnityEngine), which cannot run here: objects, components,
// behaviours and their messages, coroutines, Invoke, time, keys, saved settings and scene loads.
// There is no renderer and no physics solver; Engine runs the frames that the host asks for.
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

        /// <summary>
        /// Unity also destroys components and assets and calls OnDestroy. Here the argument is cast
        /// to GameObject, so anything else throws. At the timer pass of a Frame, the object and its
        /// children are only dropped from the lists, with no message sent.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.timers.Add(new Engine.Timer { due = Time.time + t, victim = (GameObject)obj });
        }

        /// <summary>Copies the object with its children and components; references to parts of
        /// the original point at the copy's parts. The copy is active.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Clone(original, null, map);
            copy.name = original.name + "(Clone)";
            // Unity gives the copy the original's active state and runs Awake on its active
            // behaviours at once. Here the copy is always active, and Awake waits for the next
            // Frame.
            copy.activeSelf = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                // Every instance field declared by the component's type and its bases, short of
                // MonoBehaviour or Component, is copied, private and non-serialized ones too;
                // Unity copies only serialized fields. Only Object and Object[] values are
                // remapped, so a List field stays shared with the original.
                for (var type = pair.Key.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, Engine.Map(field.GetValue(pair.Key), map));
            }
            return copy;
        }

        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity sends OnEnable and OnDisable when the active state changes; this stub only sets
        /// the flag.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity runs Awake and OnEnable of a behaviour added to an active object before returning;
        /// here Awake and Start wait for the next Frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method of that name, private ones too, on each component.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Unity reports an error when no component has the method; this stub skips a missing
            // method silently.
            foreach (var component in components.ToArray()) Engine.Call(component, methodName, value);
        }

        /// <summary>
        /// Only an exact name matches; Unity also accepts a slash-separated path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void Invoke(string methodName, float time)
        {
            Engine.timers.Add(new Engine.Timer { due = Time.time + time, owner = this, method = methodName });
        }

        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal bool done;

        internal void Step()
        {
            done = !routine.MoveNext();
            wait = done ? null : routine.Current;
            if (wait is WaitForSeconds seconds) until = Time.time + seconds.seconds;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForFixedUpdate { }

    /// <summary>A hierarchy of local position, rotation and scale. Setting parent keeps the world
    /// position, rotation and scale; Rotate and Translate work in local space.</summary>
    public class Transform : Component
    {
        Vector3 local;
        Vector3 scale = Vector3.one;
        Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        internal Vector3 lossyScale => parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale);

        internal Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, local) + parentTransform.position;
            set => local = parentTransform == null ? value : Vector3.Divide(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale);
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position, worldScale = lossyScale;
                var worldRotation = rotation;
                Attach(value);
                position = world;
                rotation = worldRotation;
                scale = value == null ? worldScale : Vector3.Divide(worldScale, value.lossyScale);
            }
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        internal void CopyLocal(Transform from)
        {
            local = from.local;
            scale = from.scale;
            localRotation = from.localRotation;
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Translate(Vector3 translation) => position += rotation * translation;
        public Transform GetChild(int index) => children[index];
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Every frame lasts Engine.step times timeScale, where Unity measures real frame time, and
        /// FixedUpdate runs exactly once per Frame.
        /// </summary>
        public static float deltaTime => Engine.step * timeScale;
        public static float smoothDeltaTime => deltaTime;
        /// <summary>Scaled time since the start; WaitForSeconds, Invoke and Destroy count it.</summary>
        internal static double time;
    }

    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }

    /// <summary>Saved settings, kept in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        /// <summary>Quits and opened URLs are kept where a test can read them.</summary>
        public static int quits;
        public static readonly List<string> openedURLs = new List<string>();
        /// <summary>
        /// A name missing from the build list gives -1, which Frame treats as no load, so nothing
        /// happens; Unity reports an error instead.
        /// </summary>
        public static void LoadLevel(string name) => Engine.pending = Engine.scenes.FindIndex(s => s.name == name);
        public static void Quit() => quits++;
        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    public static class Debug
    {
        public static readonly List<object> logs = new List<object>();

        public static void Log(object message)
        {
            logs.Add(message);
            Console.WriteLine(message);
        }
    }

    public class Camera : Component
    {
        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    /// <summary>Keeps the state last played and its parameters; the host sends the clips' events.</summary>
    public class Animator : Component
    {
        public string state;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>
        /// Unity plays the state's clip and uses layer and normalizedTime; this stub only records
        /// the name.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => state = stateName;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        /// <summary>The names of the clips played, where a test can read them.</summary>
        public readonly List<string> played = new List<string>();
        /// <summary>
        /// No sound plays; only the clip's name is recorded.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => played.Add(clip.name);
    }

    /// <summary>
    /// The stand-in's own side for the host, not Unity's API: the build list, the frame loop and
    /// the keys. One frame is a fixed step of unscaled time.
    /// </summary>
    public static class Engine
    {
        public const float step = 0.02f;
        public static List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static int pending = -1;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Timer
        {
            public double due;
            public MonoBehaviour owner;
            public string method;
            public GameObject victim;
        }

        /// <summary>Starts the game anew, as a fresh launch would, from the given scene.</summary>
        public static void Start(List<(string name, Action build)> buildList, int scene)
        {
            scenes = buildList;
            objects.Clear();
            coroutines.Clear();
            timers.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
            Input.held.Clear();
            Debug.logs.Clear();
            Application.quits = 0;
            Application.openedURLs.Clear();
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.approved.Clear();
            SDK.Api.ConstantSdk.Reset();
            Load(scene);
        }

        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            Input.held.Remove(key);
            Input.up.Add(key);
        }

        public static void Run(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds / step); i++) Frame();
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            var live = Behaviours();
            foreach (var b in live.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in live.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            Send("FixedUpdate");
            Resume(c => c.wait is WaitForFixedUpdate);
            Send("Update");
            Resume(c => c.wait == null || c.wait is WaitForSeconds && Time.time >= c.until);
            foreach (var timer in timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
            {
                if (!timers.Remove(timer)) continue;
                if (timer.victim != null) Remove(timer.victim);
                else if (!timer.owner.gameObject.destroyed) Call(timer.owner, timer.method);
            }
            if (pending >= 0) Load(pending);
            Input.down.Clear();
            Input.up.Clear();
        }

        static MonoBehaviour[] Behaviours() => Object.FindObjectsOfType<MonoBehaviour>();

        static void Send(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && !b.gameObject.destroyed && b.gameObject.activeInHierarchy) Call(b, message);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.gameObject.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (ready(c)) c.Step();
            }
        }

        static void Load(int index)
        {
            pending = -1;
            foreach (var o in objects.ToArray())
            {
                var root = o.transform;
                while (root.parent != null) root = root.parent;
                if (!root.gameObject.kept) { o.destroyed = true; objects.Remove(o); }
            }
            Application.loadedLevel = index;
            scenes[index].build();
        }

        static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children.ToArray()) Remove(child.gameObject);
            gameObject.transform.Attach(null);
        }

        internal static void Call(object target, string name, object value = null)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.CopyLocal(source.transform);
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(component.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                map[component] = made;
            }
            foreach (var child in source.transform.children) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object original && map.TryGetValue(original, out var copy)) return copy;
            if (!(value is Object[] array)) return value;
            var mapped = (Object[])array.Clone();
            for (var i = 0; i < mapped.Length; i++) mapped[i] = (Object)Map(mapped[i], map);
            return mapped;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
    }
}
