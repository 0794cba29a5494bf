// Stand-in for the Unity engine, not Unity itself: only the members the game's scripts call, plus
// what a host needs and Unity keeps to itself (Engine.Step, Input.Press, Engine.Reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Func<bool>> tweens = new List<Func<bool>>();
        internal static int frame;

        /// <summary>
        /// One frame: pending Awake/OnEnable/Start, FixedUpdate, Update, then due Invokes, coroutines and tweens.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Awake and OnEnable wait for the next Step here, whereas Unity runs them inside
            // AddComponent on an active object.
            foreach (var b in Behaviours().Where(b => !b.awoken && !b.Dead && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                b.Send("Awake");
                if (b.Live)
                {
                    b.Send("OnEnable");
                }
            }
            foreach (var b in Behaviours())
            {
                b.Tick("FixedUpdate");
            }
            foreach (var b in Behaviours())
            {
                b.Tick("Update");
            }
            foreach (var t in timers.ToList().Where(t => timers.Contains(t) && t.Due))
            {
                t.Run();
            }
            foreach (var tween in tweens.ToList())
            {
                bool done = true;
                Catch(() => done = tween());
                if (done)
                {
                    tweens.Remove(tween);
                }
            }
            Input.down.Clear();
        }

        public static void Reset()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            timers.Clear();
            tweens.Clear();
            Input.down.Clear();
            Time.time = 0;
        }

        internal static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        /// <summary>
        /// Applies an active or enabled change and sends OnEnable/OnDisable to the behaviours it switched.
        /// </summary>
        internal static void Change(Action change)
        {
            var before = Behaviours().Where(b => b.Live).ToList();
            change();
            foreach (var b in Behaviours().Where(b => b.Live != before.Contains(b)))
            {
                b.Send(b.Live ? "OnEnable" : "OnDisable");
            }
            timers.RemoveAll(t => t.routine != null && !t.owner.gameObject.activeInHierarchy);
        }

        internal static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
            }
        }
    }

    internal class Timer
    {
        public MonoBehaviour owner;
        public string method;
        public IEnumerator routine;
        public float at, rate;
        public int frame = Engine.frame;

        public bool Due => at <= Time.time && frame < Engine.frame && !owner.Dead && owner.gameObject.activeInHierarchy;

        public void Run()
        {
            Engine.timers.Remove(this);
            frame = Engine.frame;
            if (method != null)
            {
                if (rate > 0)
                {
                    at += rate;
                    Engine.timers.Add(this);
                }
                owner.Send(method);
                return;
            }
            bool more = false;
            Engine.Catch(() => more = routine.MoveNext());
            if (more)
            {
                at = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
                Engine.timers.Add(this);
            }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        /// <summary>
        /// Destroys at once here; Unity waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            Engine.objects.Remove(obj as GameObject);
        }

        /// <summary>
        /// Does nothing here; this stub loads no scenes, so there is nothing to keep an object
        /// across.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// As in Unity, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || b is null) && (a?.Dead ?? true) && (b?.Dead ?? true);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                Engine.Change(() => activeSelf = value);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Dead => gameObject.Dead;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        public void SetParent(Transform p) => parent = p;
        public void Translate(Vector3 v) => position = new Vector3(position.x + v.x, position.y + v.y, position.z + v.z);
    }

    public class Behaviour : Component
    {
        private bool on = true;

        public bool enabled
        {
            get => on;
            set => Engine.Change(() => on = value);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal bool Live => awoken && enabled && !Dead && gameObject.activeInHierarchy;

        internal void Send(string message)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                Engine.Catch(() => method.Invoke(this, null));
            }
        }

        internal void Tick(string message)
        {
            if (Live && !started)
            {
                started = true;
                Send("Start");
            }
            if (Live)
            {
                Send(message);
            }
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.timers.Add(new Timer { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => Engine.timers.RemoveAll(t => t.owner == this && t.method != null);
        public void StartCoroutine(IEnumerator routine) => new Timer { owner = this, routine = routine }.Run();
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

        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * random.Next(1000001) / 1000000f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Mathf
    {
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }

    /// <summary>
    /// Only the four arrow keys, where Unity's KeyCode has a member for every key.
    /// </summary>
    public enum KeyCode
    {
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// A key pressed before a step answers GetKeyDown during that step only.
        /// </summary>
        public static void Press(KeyCode key) => down.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public class HideInInspector : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake;
        public float volume = 1;
        private float? playedAt;

        /// <summary>
        /// No sound is made; isPlaying only compares Time.time with the clip length, or stays true
        /// while looping.
        /// </summary>
        public bool isPlaying => playedAt != null && (loop || Time.time - playedAt < clip.length);
        public void Play() => playedAt = Time.time;
        public void Stop() => playedAt = null;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        public string state;
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// No state machine: the state is whatever the field holds and SetBool never changes it,
        /// unlike a Unity Animator, whose parameters drive transitions.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => name == state;
    }
}
