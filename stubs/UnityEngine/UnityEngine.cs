// A plain stand-in for the Unity engine, written for this game: no rendering, no sound output.
// It holds the members the game's scripts call, the little the start needs to build and look at
// the scene, and Engine, the engine's own part: the world of objects and the frame loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed;
            bool bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Destruction happens immediately here and sends no OnDestroy. Unity delays the actual
        /// destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                gameObject.Remove();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        /// <summary>
        /// Copies the whole hierarchy with its components and their field values; references that
        /// point inside the copied hierarchy point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            Copy(original as GameObject ?? (original as Component).gameObject, null, copies);
            foreach (Component copy in copies.Values.OfType<Component>())
            {
                for (System.Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object target && copies.TryGetValue(target, out Object inside))
                        {
                            field.SetValue(copy, inside);
                        }
                    }
                }
            }
            return (T)copies[original];
        }

        private static void Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the source's name unchanged, while Unity appends "(Clone)" to an
            // instantiated object's name.
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                // Copies wake on the next Engine.Frame. Unity calls Awake on an active
                // instantiated object during Instantiate itself.
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return Engine.objects.SelectMany(o => o.components).OfType<T>()
                .Where(found => includeInactive || (found as Component).gameObject.activeInHierarchy).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here, with no OnEnable or OnDisable. Unity sends those
            // messages and wakes newly active objects at once.
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A message that no behaviour has is silently ignored here, while Unity's default
        /// SendMessage logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, methodName);
            }
        }

        // A destroyed object stops running, and so does everything under it.
        internal void Remove()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            components.ForEach(component => component.destroyed = true);
            transform.children.ForEach(child => child.gameObject.Remove());
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public sealed class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            return children.FirstOrDefault(child => child.name == name);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Vector3 angles = localEulerAngles;
            // The remainder keeps the sign, so rotating by -90 gives -90. Unity reports local
            // Euler angles in the range 0 to 360.
            localEulerAngles = new Vector3((angles.x + xAngle) % 360f, (angles.y + yAngle) % 360f, (angles.z + zAngle) % 360f);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StartCoroutine(Engine.Repeat(this, methodName, time, repeatRate));
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            // No audio plays, so isPlaying stays true until Stop is called, whereas in Unity it
            // turns false when the clip ends.
            Engine.played.Add(name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Light : Behaviour
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = System.Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator *(Vector2 a, float d)
        {
            return new Vector2(a.x * d, a.y * d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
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

        public static Color red
        {
            get { return new Color(1f, 0f, 0f, 1f); }
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }

        public static Color yellow
        {
            get { return new Color(1f, 0.92f, 0.016f, 1f); }
        }
    }

    public static class Mathf
    {
        public static int Abs(int value)
        {
            return System.Math.Abs(value);
        }

        public static float Sin(float f)
        {
            return (float)System.Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)System.Math.Cos(f);
        }

        /// <summary>
        /// Gradient noise: a random slope at each whole point, blended smoothly between them.
        /// </summary>
        public static float PerlinNoise(float x, float y)
        {
            int x0 = (int)System.Math.Floor(x), y0 = (int)System.Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            float u = fx * fx * (3f - 2f * fx), v = fy * fy * (3f - 2f * fy);
            float bottom = Blend(Slope(x0, y0, fx, fy), Slope(x0 + 1, y0, fx - 1f, fy), u);
            float top = Blend(Slope(x0, y0 + 1, fx, fy - 1f), Slope(x0 + 1, y0 + 1, fx - 1f, fy - 1f), u);
            // This noise has its own hash and scale, so its values differ from Unity's PerlinNoise
            // for the same input.
            return System.Math.Clamp(0.5f + Blend(bottom, top, v) * 0.7f, 0f, 1f);
        }

        private static float Slope(int x, int y, float dx, float dy)
        {
            uint hash = unchecked((uint)(x * 374761393 + y * 668265263));
            hash = (hash ^ (hash >> 13)) * 1274126177u;
            double angle = (hash >> 16) * (2.0 * System.Math.PI / 65536.0);
            return (float)(dx * System.Math.Cos(angle) + dy * System.Math.Sin(angle));
        }

        private static float Blend(float a, float b, float t)
        {
            return a + (b - a) * t;
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so the maximum is never returned here, although Unity's
            // float Range includes it.
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            // Every frame lasts exactly 0.02 seconds here, while Unity's deltaTime follows real
            // frame times.
            get { return Engine.FrameLength; }
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public static class Screen
    {
        public static int width
        {
            // The stub reports a fixed 1920 by 1080 screen, whereas Unity reports the actual
            // screen size.
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    /// <summary>
    /// The engine's own part: the objects of the loaded scene and the frame loop that runs them.
    /// </summary>
    public static class Engine
    {
        public const float FrameLength = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// The names of the sounds played, in order, for whoever reports them.
        /// </summary>
        public static readonly List<string> played = new List<string>();

        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
        private static int frameCount;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float time;
        }

        /// <summary>
        /// Drops the whole world, so a new scene starts clean.
        /// </summary>
        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            played.Clear();
            frameCount = 0;
            Time.time = 0f;
            Input.mousePosition = new Vector3(0f, 0f, 0f);
        }

        /// <summary>
        /// One frame: Awake for new components on active objects, Start before a behaviour's first
        /// Update, Update and FixedUpdate on active, enabled behaviours, then the coroutines.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            Time.time += FrameLength;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>(true);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            // Update runs before FixedUpdate, each exactly once per frame, and LateUpdate is never
            // sent. Unity runs FixedUpdate before Update, zero or more times per frame.
            foreach (string message in new[] { "Update", "FixedUpdate" })
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (Runs(behaviour) && behaviour.started)
                    {
                        Send(behaviour, message);
                    }
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (routines.Contains(routine) && frameCount >= routine.frame && Time.time >= routine.time && !Step(routine))
                {
                    routines.Remove(routine);
                }
            }
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Step(routine))
            {
                routines.Add(routine);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(routine => routine.owner == owner);
        }

        // Runs a coroutine up to its next yield and notes when it may go on.
        private static bool Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                return false;
            }
            object wait = routine.steps.Current;
            routine.frame = frameCount + 1;
            // WaitForSecondsRealtime waits on the game's Time.time here, while Unity measures it
            // in unscaled real time.
            routine.time = Time.time + (wait is WaitForSeconds seconds ? seconds.seconds : wait is WaitForSecondsRealtime realtime ? realtime.seconds : 0f);
            return true;
        }

        internal static IEnumerator Repeat(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Send(owner, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        // Message methods are found by name, private or public, as the engine does.
        internal static void Send(MonoBehaviour target, string message)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
                messages[key] = method;
            }
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
