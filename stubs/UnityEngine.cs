// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call, and a
// plain player loop (Engine) that the host drives. Nothing is drawn and no sound is made.
// Camera.ScreenPointToRay is a pinhole: a 1280 x 720 screen with (0, 0) at the bottom left, a vertical
// field of view of 60 degrees, the camera at its position looking along +z.
// A Collider is a sphere of its radius around its object's position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool (Object o) => o is not null && !o.destroyed;

        /// <summary>
        /// Only a GameObject can be destroyed here: a component throws InvalidCastException, where
        /// Unity removes just that component.
        /// </summary>
        public static void Destroy (Object obj) => Engine.destroyQueue.Add ((GameObject)obj);

        public static void DestroyImmediate (Object obj) => Engine.DestroyNow ((GameObject)obj);

        public static void DontDestroyOnLoad (Object target)
        {
            if (target) Engine.kept.Add ((target as Component)?.gameObject ?? (GameObject)target);
        }

        public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
        {
            var clone = Engine.Clone ((GameObject)original, null);
            clone.name += "(Clone)";
            clone.transform.position = position;
            clone.transform.localEulerAngles = rotation.eulerAngles;
            Engine.Wake (clone);
            return clone;
        }

        /// Components of type T on active objects, loaded scene and kept objects alike.
        public static T[] FindObjectsOfType<T> () =>
            Engine.AllObjects ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new ();
        internal bool activeSelf = true;

        public GameObject (string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add (this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive (bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (Engine.building) return;
            if (value) Engine.Wake (this);
            else Engine.Disable (this);
        }

        public T AddComponent<T> () where T : Component, new ()
        {
            var component = new T { gameObject = this };
            components.Add (component);
            if (!Engine.building) Engine.Wake (this);
            return component;
        }

        public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

        public Component GetComponent (Type type) => components.FirstOrDefault (type.IsInstanceOfType);

        /// <summary>
        /// Matches the whole name only; Unity also reads a name containing '/' as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find (string name) => Engine.AllObjects ().FirstOrDefault (g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T> () => gameObject.GetComponent<T> ();

        /// <summary>
        /// A shallow copy: in a clone, fields that point at objects inside the original still point
        /// at them, where Unity's Instantiate points them at the clone's own copies.
        /// </summary>
        internal Component Copy () => (Component)MemberwiseClone ();
    }

    public class Behaviour : Component
    {
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableSent;

        public void StartCoroutine (IEnumerator routine) => Engine.Resume (this, routine);

        public void Invoke (string methodName, float time) => Engine.invokes.Add ((this, methodName, Engine.time + time));
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new ();
        public Vector3 localPosition, localEulerAngles;

        public Transform parent { get => parentTransform; set => SetParent (value); }
        public int childCount => children.Count;
        public Quaternion rotation => new Quaternion { eulerAngles = localEulerAngles };

        public Vector3 position
        {
            // Only parent positions are added; Unity also applies the rotation and scale of every
            // parent.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public void SetParent (Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            if (parentTransform == null) Engine.roots.Remove (gameObject);
            else parentTransform.children.Remove (this);
            parentTransform = newParent;
            if (newParent == null) Engine.roots.Add (gameObject);
            else newParent.children.Add (this);
            if (worldPositionStays) position = world;
        }

        public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => MathF.Sqrt (x * x + y * y + z * z);

        public static Vector3 operator + (Vector3 a, Vector3 b) => new (a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator - (Vector3 a, Vector3 b) => new (a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator * (Vector3 a, float d) => new (a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// The nearest active collider that the ray enters in front of its origin.
        public static bool Raycast (Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var c in Object.FindObjectsOfType<Collider> ())
            {
                var o = c.transform.position - ray.origin;
                float along = o.x * ray.direction.x + o.y * ray.direction.y + o.z * ray.direction.z;
                float apart = o.magnitude * o.magnitude - along * along;
                if (along <= 0 || apart > c.radius * c.radius) continue;
                float distance = along - MathF.Sqrt (c.radius * c.radius - apart);
                if (distance < nearest) { nearest = distance; hitInfo.collider = c; }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        const float width = 1280, height = 720, fieldOfView = 60;

        public static Camera main => Object.FindObjectsOfType<Camera> ().FirstOrDefault (c => c.gameObject.tag == "MainCamera");

        public Ray ScreenPointToRay (Vector3 position)
        {
            float focal = height / 2 / MathF.Tan (fieldOfView * MathF.PI / 360);
            var d = new Vector3 (position.x - width / 2, position.y - height / 2, focal);
            // The camera's rotation is ignored, so the ray always leaves along +z, unlike Unity,
            // where it turns with the camera.
            return new Ray { origin = transform.position, direction = d * (1 / d.magnitude) };
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Each frame lasts a fixed 0.02 s of game time scaled by timeScale, while Unity measures
        /// the real time the frame took.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds (float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        /// The pointer, in pixels; the host moves it.
        public static Vector3 mousePosition;
        internal static readonly HashSet<string> keys = new ();
        static bool held;

        public static bool GetKeyDown (KeyCode key) => keys.Contains (key.ToString ().ToLowerInvariant ());
        public static bool GetKeyDown (string name) => keys.Contains (name);
        public static bool GetMouseButton (int button) => button == 0 && held;

        /// Down for the next frame only.
        public static void PressKey (string name) => keys.Add (name.ToLowerInvariant ());
        /// The mouse button, or a finger on the screen.
        public static void HoldMouse (bool down) => held = down;
    }

    /// Typed like the engine's: a key of the other type reads as the default. Saved to the file that
    /// PLAYERPREFS_PATH names (playerprefs.txt in the working folder when unset).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string path => Environment.GetEnvironmentVariable ("PLAYERPREFS_PATH") ?? "playerprefs.txt";
        static Dictionary<string, object> all => prefs ??= Read ();

        static Dictionary<string, object> Read () => !File.Exists (path) ? new () : File.ReadLines (path).Select (l => l.Split ('\t'))
            .ToDictionary (f => f[1], f => f[0] == "int" ? (object)int.Parse (f[2], CultureInfo.InvariantCulture) : float.Parse (f[2], CultureInfo.InvariantCulture));

        public static int GetInt (string key, int defaultValue = 0) => all.TryGetValue (key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat (string key, float defaultValue = 0) => all.TryGetValue (key, out var v) && v is float f ? f : defaultValue;
        public static bool HasKey (string key) => all.ContainsKey (key);
        public static void SetInt (string key, int value) => all[key] = value;
        public static void SetFloat (string key, float value) => all[key] = value;

        /// Overwrites the file in place: truncating it first would make the file system flush it to disk,
        /// and the game saves every frame.
        public static void Save ()
        {
            using var w = new StreamWriter (new FileStream (path, FileMode.OpenOrCreate));
            foreach (var p in all) w.WriteLine ((p.Value is int ? "int\t" : "float\t") + p.Key + "\t" + Convert.ToString (p.Value, CultureInfo.InvariantCulture));
            w.Flush ();
            w.BaseStream.SetLength (w.BaseStream.Position);
        }

        /// Clears every key, in memory and on file.
        public static void DeleteAll ()
        {
            prefs = new ();
            File.Delete (path);
        }

        internal static void Forget () => prefs = null;
    }

    public static class Application
    {
        /// A setting that the host fills.
        public static string bundleIdentifier = "";

        public static void LoadLevel (int index) => Engine.pendingLevel = index;
        public static float GetStreamProgressForLevel (int levelIndex) => 1;
        public static void OpenURL (string url) => Console.WriteLine ("Open URL: " + url);
        public static void Quit () => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log (object message) => Console.WriteLine (message);
        public static void LogWarning (object message) => Console.WriteLine ("Warning: " + message);
        public static void LogError (object message) => Console.WriteLine ("Error: " + message);
    }

    public static class Mathf
    {
        public static float Abs (float f) => Math.Abs (f);
        public static float Floor (float f) => MathF.Floor (f);
        public static int RoundToInt (float f) => (int)Math.Round (f);
    }

    /// Plays only while enabled and given a clip; disabling it stops it. Prints what it plays.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public override bool enabled
        {
            get => base.enabled;
            set { base.enabled = value; isPlaying &= value; }
        }

        public void Play ()
        {
            if (!enabled || clip == null) return;
            isPlaying = true;
            Console.WriteLine ("Audio: playing " + clip.name);
        }

        public void Stop () => isPlaying = false;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    [AttributeUsage (AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage (AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute (string header) { }
    }

    /// The player loop: scenes built by the host's builders, messages called by name, coroutines,
    /// Invoke, trigger contacts, deferred destroys and level loads.
    public static class Engine
    {
        public static int loadedLevel = -1;
        public static bool quit;
        internal static int pendingLevel = -1;
        internal static bool building;
        internal static double time;
        static int frameCount;
        static readonly Dictionary<int, Action> scenes = new ();
        internal static readonly List<GameObject> roots = new ();
        internal static readonly HashSet<GameObject> kept = new ();
        internal static readonly List<GameObject> destroyQueue = new ();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new ();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, double until)> routines = new ();
        static HashSet<(Collider, Collider)> contacts = new ();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new ();

        public static void RegisterScene (int index, Action build) => scenes[index] = build;

        /// A new start: every object, routine, key and loaded PlayerPref is dropped.
        public static void Reset ()
        {
            foreach (var g in roots.ToList ()) DestroyNow (g);
            kept.Clear ();
            destroyQueue.Clear ();
            invokes.Clear ();
            routines.Clear ();
            contacts.Clear ();
            Input.keys.Clear ();
            pendingLevel = loadedLevel = -1;
            quit = false;
            Time.timeScale = 1;
            PlayerPrefs.Forget ();
        }

        /// Runs one frame; true when it ended by loading a scene. A component's first frame runs its
        /// Start; its Update runs from the next frame on.
        public static bool Frame ()
        {
            frameCount++;
            time += Time.deltaTime;
            var live = Object.FindObjectsOfType<MonoBehaviour> ();
            var starting = live.Where (b => !b.started && Runs (b)).ToHashSet ();
            foreach (var b in starting)
            {
                b.started = true;
                Send (b, "Start");
            }
            // Unity calls a component's first Update in the same frame as its Start; here Update
            // waits until the next frame.
            foreach (var b in live.Where (b => b.started && !starting.Contains (b) && Runs (b))) Send (b, "Update");
            foreach (var r in routines.ToList ())
            {
                // A routine goes on while its owner's object is inactive, but Unity stops a
                // MonoBehaviour's coroutines when its GameObject is deactivated.
                if (r.owner && (frameCount <= r.frame || time < r.until - 1e-6)) continue;
                routines.Remove (r);
                if (r.owner) Resume (r.owner, r.routine);
            }
            foreach (var i in invokes.ToList ().Where (i => time >= i.at - 1e-6))
            {
                invokes.Remove (i);
                if (i.owner) Send (i.owner, i.method);
            }
            Triggers ();
            foreach (var g in destroyQueue.ToList ()) DestroyNow (g);
            destroyQueue.Clear ();
            Input.keys.Clear ();
            if (pendingLevel < 0) return false;
            Load (pendingLevel);
            return true;
        }

        static bool Runs (MonoBehaviour b) => b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Resume (MonoBehaviour owner, IEnumerator routine)
        {
            // Anything yielded other than WaitForSeconds, a nested IEnumerator included, waits one
            // frame, while Unity waits for a yielded nested coroutine to finish.
            if (routine.MoveNext ())
                routines.Add ((owner, routine, frameCount, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        /// <summary>
        /// Any two overlapping colliders trigger here, while Unity needs a trigger collider and a
        /// Rigidbody; OnTriggerExit and OnTriggerStay are never sent.
        /// </summary>
        static void Triggers ()
        {
            var colliders = Object.FindObjectsOfType<Collider> ();
            var now = new HashSet<(Collider, Collider)> ();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.transform.position - b.transform.position).magnitude > a.radius + b.radius) continue;
                    now.Add ((a, b));
                    if (contacts.Contains ((a, b)) || contacts.Contains ((b, a))) continue;
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour> ().ToList ()) Send (m, "OnTriggerEnter", b);
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour> ().ToList ()) Send (m, "OnTriggerEnter", a);
                }
            contacts = now;
        }

        static void Load (int index)
        {
            pendingLevel = -1;
            foreach (var g in roots.ToList ().Where (g => !kept.Contains (g))) DestroyNow (g);
            loadedLevel = index;
            building = true;
            scenes[index] ();
            building = false;
            foreach (var g in roots.ToList ()) Wake (g);
        }

        /// Awake the first time, then OnEnable, for the object's components and its active children.
        internal static void Wake (GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour> ().ToList ())
            {
                if (!b.awoken && g)
                {
                    b.awoken = true;
                    Send (b, "Awake");
                }
                if (!b.onEnableSent && b.enabled && g)
                {
                    b.onEnableSent = true;
                    Send (b, "OnEnable");
                }
            }
            foreach (Transform t in g.transform) Wake (t.gameObject);
        }

        internal static void Disable (GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour> ().Where (b => b.onEnableSent).ToList ())
            {
                b.onEnableSent = false;
                Send (b, "OnDisable");
            }
            foreach (Transform t in g.transform) Disable (t.gameObject);
        }

        internal static void DestroyNow (GameObject g)
        {
            if (!g) return;
            foreach (Transform t in g.transform) DestroyNow (t.gameObject);
            Disable (g);
            foreach (var b in g.components.OfType<MonoBehaviour> ().Where (b => b.awoken).ToList ()) Send (b, "OnDestroy");
            g.destroyed = g.transform.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            if (g.transform.parent == null) roots.Remove (g);
            else g.transform.parent.children.Remove (g.transform);
            kept.Remove (g);
        }

        internal static GameObject Clone (GameObject source, Transform parent)
        {
            var g = new GameObject (source.name) { tag = source.tag, activeSelf = source.activeSelf };
            if (parent != null) g.transform.SetParent (parent, false);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (var c in source.components)
            {
                var copy = c.Copy ();
                copy.gameObject = g;
                if (copy is MonoBehaviour b) b.awoken = b.started = b.onEnableSent = false;
                g.components.Add (copy);
            }
            foreach (Transform t in source.transform) Clone (t.gameObject, g.transform);
            return g;
        }

        internal static IEnumerable<GameObject> AllObjects ()
        {
            var stack = new Stack<GameObject> (Enumerable.Reverse (roots));
            while (stack.Count > 0)
            {
                var g = stack.Pop ();
                yield return g;
                for (int i = g.transform.children.Count - 1; i >= 0; i--) stack.Push (g.transform.children[i].gameObject);
            }
        }

        /// Calls a message by name, public or private; an exception is printed, as the engine's
        /// console would, and the loop goes on.
        static void Send (Component c, string message, params object[] args)
        {
            var key = (c.GetType (), message);
            if (!methods.TryGetValue (key, out var m))
                methods[key] = m = key.Item1.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke (c, m.GetParameters ().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine ("Exception: " + e.InnerException);
            }
        }
    }
}
