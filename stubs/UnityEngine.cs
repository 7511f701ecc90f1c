// Stand-in for the Unity engine: a plain frame loop, scene objects, transforms and simple sphere
// physics, with only the members that the game's scripts, the example and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Num = System.Numerics;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class PropertyAttribute : Attribute { }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal Num.Vector3 N => new Num.Vector3(x, y, z);

        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => N.Length();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.N - b.N);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.N * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.N / d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Num.Vector3.Lerp(a.N, b.N, Math.Clamp(t, 0, 1)));
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        internal Quaternion(Num.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
        Num.Quaternion Q => new Num.Quaternion(x, y, z, w);

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Q * b.Q);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(Num.Vector3.Transform(v.N, q.Q));
        public static Quaternion Inverse(Quaternion q) => new Quaternion(Num.Quaternion.Inverse(q.Q));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(Num.Quaternion.Lerp(a.Q, b.Q, Math.Clamp(t, 0, 1)));
        public static float Angle(Quaternion a, Quaternion b) => MathF.Acos(Math.Min(Math.Abs(Num.Quaternion.Dot(a.Q, b.Q)), 1)) * 360 / MathF.PI;

        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude == 0) return identity;
            var f = Num.Vector3.Normalize(forward.N);
            var r = Num.Vector3.Normalize(Num.Vector3.Cross(Num.Vector3.UnitY, f));
            var u = Num.Vector3.Cross(f, r);
            return new Quaternion(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            return angle == 0 ? to : new Quaternion(Num.Quaternion.Slerp(from.Q, to.Q, Math.Min(1, maxDegreesDelta / angle)));
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time => (float)Engine.clock;
        public static float deltaTime => Engine.step * timeScale;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the run and only ints exist, unlike Unity's
        /// PlayerPrefs, which also hold floats and strings and save them to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0) => Engine.timers.Add(new Engine.Timer { due = Engine.clock + t, owner = obj, act = () => Engine.Remove(obj) });
        public static GameObject Instantiate(GameObject original) => original.Copy(null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Active().SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when an
        /// undefined tag is assigned or searched for.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable message is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next engine step here, as it does for copies made by
            // Instantiate; Unity calls Awake at once when a component is added to or instantiated
            // on an active object.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(o => o.tag == tag).ToArray();

        internal void Send(string message, object arg) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(message, arg));

        internal GameObject Copy(Transform parent)
        {
            // The root copy is always active, unlike Unity, which keeps the original's active
            // state.
            var copy = new GameObject(parent ? name : name + "(Clone)") { tag = tag, layer = layer, active = active || !parent };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            if (parent) copy.transform.Attach(parent);
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                // Fields are copied shallowly, so a reference into the original's hierarchy still
                // points there; Unity redirects such references to the matching cloned object.
                var clone = (Component)component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal object Clone() => MemberwiseClone();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = null;
                if (value) Attach(value);
                position = p;
                rotation = r;
            }
        }

        internal void Attach(Transform value)
        {
            parentTransform = value;
            value.children.Add(this);
        }

        public Vector3 position
        {
            get => parent ? parent.position + parent.rotation * localPosition : localPosition;
            set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Animator : Behaviour { }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        internal object Send(string message, object arg = null)
        {
            if (!methods.TryGetValue((GetType(), message), out MethodInfo method))
            {
                method = methods[(GetType(), message)] = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { arg });
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.timers.Add(new Engine.Timer { due = Engine.clock + time, rate = repeatRate, owner = this, act = () => Send(methodName) });
        public void StartCoroutine(IEnumerator routine) => Engine.Start(new Engine.Routine { owner = this, routine = routine });
        public void StartCoroutine(string methodName, object value = null) => Engine.Start(new Engine.Routine { owner = this, name = methodName, routine = (IEnumerator)Send(methodName, value) });
        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            // Unity projects with the camera's fieldOfView and the current screen size; here the
            // numbers are fixed: a point on the camera's forward axis maps to (960, 540), and one
            // 30 degrees above that axis lands 540 pixels higher.
            float focal = 540 / MathF.Tan(MathF.PI / 6);
            return new Vector3(960 + v.x / v.z * focal, 540 + v.y / v.z * focal, v.z);
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public float maxAngularVelocity = 7;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            // Torque is divided by mass, unlike Unity, which uses the body's inertia tensor.
            angularVelocity += torque / mass;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity / angularVelocity.magnitude * maxAngularVelocity;
        }

        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t; t = t.parent)
                {
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(layer1, layer2));
            else ignored.Remove(Pair(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains(Pair(layer1, layer2));
        static (int, int) Pair(int a, int b) => (Math.Min(a, b), Math.Max(a, b));

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Object.FindObjectsOfType<SphereCollider>().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray<Collider>();

        internal static void Simulate()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                // Bodies move by velocity alone, with no gravity and no push-back on contact, both
                // of which Unity applies.
                body.transform.position += body.velocity * Time.deltaTime;
                float angle = body.angularVelocity.magnitude * Time.deltaTime;
                if (angle > 0) body.transform.rotation = new Quaternion(Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(body.angularVelocity.N), angle)) * body.transform.rotation;
            }
            SphereCollider[] colliders = Object.FindObjectsOfType<SphereCollider>();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius || a.attachedRigidbody == b.attachedRigidbody
                        || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    touching.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Only Enter messages exist here, sent once when a pair starts to overlap;
                    // Unity also sends Stay and Exit messages.
                    a.gameObject.Send(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision { collider = b });
                    b.gameObject.Send(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision { collider = a });
                }
            }
            contacts = touching;
        }
    }

    /// <summary>
    /// The host's side of the stand-in: runs the frame loop in fixed steps.
    /// </summary>
    public static class Engine
    {
        public const float step = 0.02f;
        const float epsilon = 1e-4f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Timer> timers = new List<Timer>();
        internal static double clock;
        static int frame;

        internal class Timer
        {
            public double due, rate;
            public Object owner;
            public Action act;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator routine;
            public double due;
            public int frame;
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(o => o.activeInHierarchy).ToList();

        public static void Run(float seconds)
        {
            for (int i = (int)MathF.Round(seconds / step); i > 0; i--) Step();
        }

        static void Step()
        {
            frame++;
            List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken)) { b.awoken = true; b.Send("Awake"); }
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && b.enabled)) { b.started = true; b.Send("Start"); }
            if (Time.timeScale > 0)
            {
                Each(behaviours, "FixedUpdate");
                Physics.Simulate();
            }
            clock += Time.deltaTime;
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (routines.Contains(r) && r.frame < frame && clock >= r.due - epsilon) Advance(r);
            }
            foreach (Timer t in timers.ToArray())
            {
                if (!t.owner) timers.Remove(t);
                else if (clock >= t.due - epsilon)
                {
                    t.act();
                    if (t.rate > 0) t.due += t.rate;
                    else timers.Remove(t);
                }
            }
            // No Update message is sent, unlike Unity, which calls Update every frame before
            // LateUpdate.
            Each(behaviours, "LateUpdate");
        }

        static void Each(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours.Where(b => b && b.enabled && b.gameObject.activeInHierarchy)) b.Send(message);
        }

        internal static void Start(Routine r)
        {
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            r.frame = frame;
            if (!r.routine.MoveNext()) routines.Remove(r);
            else r.due = r.routine.Current is WaitForSeconds wait ? clock + wait.seconds : 0;
        }

        internal static void Remove(Object obj)
        {
            // No OnDestroy message is sent, unlike Unity.
            obj.destroyed = true;
            if (obj is Component component) component.gameObject.components.Remove(component);
            if (obj is GameObject o)
            {
                objects.Remove(o);
                o.transform.parent?.children.Remove(o.transform);
                foreach (Transform child in o.transform.children.ToList()) Remove(child.gameObject);
                o.components.ForEach(c => c.destroyed = true);
            }
        }

        internal static void Clear()
        {
            objects.ToList().ForEach(Remove);
            routines.Clear();
            timers.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static int activeIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };

        public static void LoadScene(int sceneBuildIndex)
        {
            // No scene content is loaded and the clear happens at once; Unity builds the scene's
            // saved objects and completes the load in the next frame.
            Engine.Clear();
            activeIndex = sceneBuildIndex;
        }
    }
}
