// Stand-in for the game engine's core API (UnityEngine): objects, components, the transform
// hierarchy, cloning, the frame loop with coroutines, time, random numbers, resources, scenes and
// player prefs. It is not the engine: it holds only what the scripts in src/ call, with no
// rendering, physics or animation clips.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; } = string.Empty;
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && this == null;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction is immediate here, children included, whereas Unity destroys the object at
        /// the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && c != null) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.CloneTree(map, parent);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            return (T)map[original];
        }

        // Public fields (and [SerializeField] ones) are copied; references into the cloned tree point
        // at the clones, as the engine does.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            // Arrays of Object types are copied with remapped elements. Any other reference, such
            // as a list or an array of plain values, is shared with the original, whereas Unity
            // serializes such fields and gives the clone its own copy.
            return value != null && map.TryGetValue(value, out object clone) ? clone : value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, bool rectTransform)
        {
            this.name = name;
            transform = rectTransform ? new RectTransform() : new Transform();
            transform.owner = this;
            Scene.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes; unlike Unity, no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>()
        {
            if (transform is T t) return t;
            foreach (Component c in components) if (c is T found) return found;
            return default(T);
        }

        public T[] GetComponents<T>() => AllComponents().OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // No Awake or OnEnable runs here, unlike Unity, which calls them as the component is
            // added; scripts first hear from the frame loop's Start.
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        internal IEnumerable<Component> AllComponents() => new Component[] { transform }.Concat(components);

        internal GameObject CloneTree(Dictionary<object, object> map, Transform parent)
        {
            var copy = new GameObject(name, transform is RectTransform) { active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            transform.CopyTo(copy.transform);
            copy.transform.SetParent(parent, false);
            foreach (Component c in components) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in transform.children.ToList()) child.gameObject.CloneTree(map, copy.transform);
            return copy;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
            destroyed = true;
            foreach (Component c in AllComponents()) c.destroyed = true;
            transform.SetParent(null, false);
            Scene.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public override string name { get => owner.name; set => owner.name = value; }
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            if (co.Step()) Scene.coroutines.Add(co);
            return co;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float resumeAt;

        // Runs to the next yield; false once the routine has ended.
        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            // Only WaitForSecondsRealtime delays. Any other yielded value, a nested Coroutine
            // included, resumes next frame, while Unity waits on a yielded coroutine until it
            // ends.
            resumeAt = routine.Current is WaitForSecondsRealtime wait ? Time.realtimeSinceStartup + wait.seconds : 0f;
            return true;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentNode;
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentNode;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // World position: the parent's position plus the local one (no rotation or scale).
        public Vector3 position
        {
            get => parentNode == null ? localPosition : parentNode.position + localPosition;
            set => localPosition = parentNode == null ? value : value - parentNode.position;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentNode?.children.Remove(this);
            parentNode = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        // Finds a child by name, or a descendant by a path such as "Window/Content".
        public Transform Find(string path)
        {
            Transform node = this;
            foreach (string part in path.Split('/'))
            {
                node = node.children.FirstOrDefault(c => c.gameObject.name == part);
                if (node == null) return null;
            }
            return node;
        }

        internal virtual void CopyTo(Transform other)
        {
            other.localPosition = localPosition;
            other.eulerAngles = eulerAngles;
            other.localScale = localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;

        internal override void CopyTo(Transform other)
        {
            base.CopyTo(other);
            if (other is RectTransform rect) rect.anchoredPosition = anchoredPosition;
        }
    }

    /// <summary>
    /// The loaded scene, and the frame loop: once a frame, Start (the first time) and Update on each
    /// enabled component of every active object, then the coroutines, then a pending scene load.
    /// </summary>
    public static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static string current { get; internal set; } = string.Empty;
        public static IEnumerable<GameObject> roots => objects.Where(o => o.transform.parent == null).ToList();

        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

        /// <summary>
        /// Unlike Unity, Awake, OnEnable and LateUpdate are never sent.
        /// </summary>
        public static void Frame()
        {
            foreach (GameObject go in objects.ToList())
                foreach (Component c in go.components.ToList())
                    if (go.activeInHierarchy && !c.destroyed && c is Behaviour b && b.enabled)
                    {
                        // As in the engine, Start runs once before the first Update, and a script's
                        // exception is logged and the frame goes on.
                        try
                        {
                            if (!b.started)
                            {
                                b.started = true;
                                Message(c.GetType(), "Start")?.Invoke(c, null);
                            }
                            Message(c.GetType(), "Update")?.Invoke(c, null);
                        }
                        catch (TargetInvocationException e) { Debug.Log("error in " + c.GetType().Name + ": " + e.InnerException); }
                    }
            // Each frame advances the clock by exactly 1/30 s, whatever time really passed.
            Time.realtimeSinceStartup += Time.unscaledDeltaTime;
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (co.resumeAt <= Time.realtimeSinceStartup && !co.Step()) coroutines.Remove(co);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        // Sends a message such as OnApplicationQuit to every component that has it.
        public static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToList())
                foreach (Component c in go.components.ToList())
                    Message(c.GetType(), message)?.Invoke(c, null);
        }

        // A script's method for an engine message, such as Update, looked up once a type.
        static MethodInfo Message(Type type, string message)
        {
            if (!messages.TryGetValue((type, message), out MethodInfo m))
                messages[(type, message)] = m = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return m;
        }

        internal static void Clear()
        {
            foreach (GameObject go in roots) go.DestroyTree();
            coroutines.Clear();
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
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new NullReferenceException("Sprite.Create needs a texture");
            return new Sprite { name = texture.name };
        }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        /// <summary>
        /// Triggers are only recorded in order; Unity's Animator consumes them in its state machine
        /// and keeps no list of them.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing is heard, and isPlaying stays true until Stop, while in Unity it turns false
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The first active camera is taken, whereas Unity takes the one tagged MainCamera.
        /// </summary>
        public static Camera main => Scene.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float unscaledDeltaTime => 1f / 30f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        // The upper bound is excluded for ints and included for floats.
        public static int Range(int min, int max) => max <= min ? min : source.Next(min, max);
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum SystemLanguage { English, Portuguese, Spanish }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate;

        // Tells every object the application quits, and writes the player prefs, as the engine does.
        public static void Quit()
        {
            // Execution goes on after this call, unlike a built Unity player, which shuts down.
            Scene.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public class AsyncOperation { }

    /// <summary>
    /// What the start registers under a path; Load gives null for a path that holds nothing.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Registers an asset; a GameObject leaves the scene and becomes a prefab.
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) RemoveFromScene(go);
            assets[path] = asset;
        }

        static void RemoveFromScene(GameObject go)
        {
            Scene.objects.Remove(go);
            foreach (Transform child in go.transform.children) RemoveFromScene(child.gameObject);
        }

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        /// <summary>
        /// This does nothing here.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class Input
    {
        public static bool mouseButtonDown, mouseButtonUp;
        public static Vector3 mousePosition;
        public static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount => touches.Count;
        /// <summary>
        /// The flags hold until code changes them, while Unity's GetMouseButtonDown and
        /// GetMouseButtonUp are true only in the frame of the press or release.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseButtonUp;
        public static Touch GetTouch(int index) => touches[index];
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>
    /// Player prefs kept in a JSON file; Save (and quitting) writes it, and the first read loads it.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file = "playerprefs.json";
        static Dictionary<string, string> values;

        public static string path
        {
            get => file;
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
            : new Dictionary<string, string>();

        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : string.Empty;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Values));
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads a scene at the end of the frame: the current scene is cleared and the builder that the
    /// start registered under that name makes the new one.
    /// </summary>
    public static class SceneManager
    {
        public static Action<string> builder;
        static string pending;

        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }

        // Loads a scene now: used by the start for the first scene and by the frame loop.
        public static void Load(string sceneName)
        {
            Scene.Clear();
            Scene.current = sceneName;
            builder(sceneName);
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Load(name);
        }
    }
}
