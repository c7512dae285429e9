// Stand-in for the UnityEngine API that the scripts call, and for the engine's frame loop (Loop).
// Plain: no rendering, no physics simulation (only trigger overlaps of boxes), no sound device.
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
        internal bool dead;
        public string name { get; set; }

        static bool Dead(Object o) => o is null || o.dead;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// With no delay, the object goes at once and no OnDestroy is sent. Unity defers
        /// destruction until after the current Update loop and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
                Loop.After(t, obj, () => Destroy(obj));
            else if (obj is GameObject go)
                go.Kill();
            else if (obj is Component c)
            {
                c.dead = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Loop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var made = new List<Component>();
            GameObject clone = Clone(original, null, made);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // Awake runs on every copied behaviour, even in an inactive child. Unity waits until
            // such an object is activated.
            foreach (MonoBehaviour b in made.OfType<MonoBehaviour>())
                b.Call("Awake");
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent, List<Component> made)
        {
            var go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            go.transform.parent = parent;
            go.transform.local = original.transform.local;
            go.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // This shallow copy keeps references to objects of the original hierarchy. Unity
                // remaps such references to the matching clones.
                var copy = (Component)c.MemberwiseClone();
                if (copy is MonoBehaviour b)
                    b.started = false;
                go.Attach(copy);
                made.Add(copy);
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, go.transform, made);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Loop.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            transform ??= c as Transform;
        }

        internal void Kill()
        {
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Kill();
            transform.parent?.children.Remove(transform);
            components.ForEach(c => c.dead = true);
            dead = true;
            Loop.objects.Remove(this);
        }

        /// <summary>
        /// Only the flag changes: OnEnable and OnDisable are never sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            (c as MonoBehaviour)?.Call("Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => !activeInHierarchy ? new T[0] :
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SendMessage(string methodName, params object[] args)
        {
            if (!Send(methodName, args))
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Send(string methodName, params object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                received |= !b.dead && b.Call(methodName, args);
            return received;
        }

        public static GameObject Find(string name) => Loop.objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;

        public void Invoke(string methodName, float time) => Loop.After(time, this, () => Call(methodName));

        internal bool Call(string methodName, params object[] args)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo m))
                methods[(GetType(), methodName)] = m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length)
                return false;
            m.Invoke(this, args);
            return true;
        }
    }

    public class Transform : Component
    {
        internal Vector3 local;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // Parent rotation and scale are ignored: the world position is just the parent's plus
            // the local offset, and rotation is never combined with the parent's. Unity applies
            // both.
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
    }

    public class RectTransform : Transform { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 d = transform.position + center - other.transform.position - other.center;
            Vector3 s = size + other.size;
            // Rotation and scale are ignored: boxes are compared as axis-aligned around their
            // centres.
            return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        Vector3 force;
        /// <summary>
        /// Forces only accumulate: nothing moves the body, and gravity and isKinematic have no
        /// effect.
        /// </summary>
        public void AddForce(Vector3 f) => force += f;
    }

    public class AnimationClip : Object { }
    public class AudioClip : Object { }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { name = newName });
        public bool Play(string animation) => states.Exists(s => s.name == animation);
        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// The volume is ignored, and nothing plays; the clip's name is printed instead.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("sound: " + clip.name);
    }

    public class Camera : Behaviour
    {
        public float depth;
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public enum KeyCode { None, Space, A, D }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        /// <summary>
        /// True only in the frame a key was pressed, since Step clears the set. Unity keeps it true
        /// while a key is held.
        /// </summary>
        public static bool anyKey => down.Count > 0;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class HideInInspector : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working directory, one "key value" a line.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= !File.Exists(FileName) ? new Dictionary<string, string>() :
            File.ReadAllLines(FileName).Select(l => l.Split(' ')).ToDictionary(p => p[0], p => p[1]);

        public static int GetInt(string key) => Values.TryGetValue(key, out string v) ? int.Parse(v) : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + " " + p.Value));
        public static void DeleteAll() => Values.Clear();
    }

    /// <summary>
    /// The stand-in's own entry, not Unity API: the host runs frames, presses keys, loads a new scene
    /// and quits through it.
    /// </summary>
    public static class Loop
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static readonly List<(float time, Object owner, Action act)> timers = new List<(float, Object, Action)>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void After(float seconds, Object owner, Action act) => timers.Add((Time.time + seconds, owner, act));

        static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
                if (!b.dead && b.enabled && b.started)
                    b.Call(message);
        }

        public static void Press(KeyCode key) => Input.next.Add(key);

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            (Input.down, Input.next) = (Input.next, new HashSet<KeyCode>());
            for (List<MonoBehaviour> fresh; (fresh = Active<MonoBehaviour>().Where(b => b.enabled && !b.started).ToList()).Count > 0;)
                foreach (MonoBehaviour b in fresh)
                    if (!b.dead && !b.started)
                    {
                        b.started = true;
                        b.Call("Start");
                    }
            Triggers();
            Each("Update");
            foreach (var t in timers.Where(t => t.time <= Time.time).ToList())
            {
                timers.Remove(t);
                if (!t.owner.dead)
                    t.act();
            }
            Each("LateUpdate");
            Input.down.Clear();
        }

        static bool On(BoxCollider c) => !c.dead && c.enabled && c.gameObject.activeInHierarchy;

        static void Triggers()
        {
            List<BoxCollider> boxes = Active<BoxCollider>().Where(On).ToList();
            List<bool> bodies = boxes.Select(c => c.GetComponent<Rigidbody>() != null).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // There is no isTrigger check: any two overlapping boxes fire, given one has a
                    // Rigidbody. Only OnTriggerEnter exists; Exit and Stay are never sent.
                    if (!(bodies[i] || bodies[j]) || !On(a) || !On(b) || !a.Overlaps(b) || !now.Add((a, b)) || touching.Contains((a, b)))
                        continue;
                    a.gameObject.Send("OnTriggerEnter", b);
                    b.gameObject.Send("OnTriggerEnter", a);
                }
            touching = now;
        }

        /// <summary>Destroys every root object that DontDestroyOnLoad did not keep.</summary>
        public static void LoadScene()
        {
            foreach (GameObject o in objects.Where(o => !o.kept && o.transform.parent == null).ToList())
                Object.Destroy(o);
        }

        public static void Quit()
        {
            foreach (GameObject o in objects.ToList())
                o.Send("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }
}
