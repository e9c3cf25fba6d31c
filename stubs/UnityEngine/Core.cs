// Stand-in for the Unity engine (the host, not rebuilt): objects, the transform hierarchy and
// behaviours. Members marked "host" are not Unity's: the example and the tests play the engine
// through them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene in one static list of game objects, each with its components and a transform
    /// hierarchy whose local position, rotation and scale compose into world values. Behaviours get
    /// Awake and OnEnable when added or instantiated on an active object, and RunFrame calls Start,
    /// Update and LateUpdate on them by reflection. ResetScene destroys each root object and
    /// restores the static fields that Remember noted when a scripts' assembly first ran.
    /// </summary>
    public enum HideFlags { None = 0, HideInHierarchy = 1 }

    public enum Space { World, Self }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other == null ? IsNull(this) : ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Acts at once: on return the object and its children have left the scene and compare
        /// equal to null, whereas Unity's Destroy takes effect after the current frame's update
        /// loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
            if (!ReferenceEquals(obj, null)) obj.destroyed = true;
        }

        /// <summary>A copy in the scene, with the original's components and children.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.ForEachBehaviour(b => MonoBehaviour.Enable(b));
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            if (inScene) scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only flips the flag: no OnEnable or OnDisable is called here, unlike Unity's SetActive.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>The first active object of that name in the scene, or null.</summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy) found.AddRange(components.OfType<T>());
            foreach (var child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        /// <summary>Adds the component; a behaviour gets Awake, then OnEnable when active.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b) MonoBehaviour.Enable(b);
            return c;
        }

        internal void DestroyTree()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            // Behaviours get OnDisable here but never OnDestroy, which Unity calls when a
            // component is destroyed.
            foreach (var c in components.ToArray()) { if (c is MonoBehaviour b) MonoBehaviour.Disable(b); c.destroyed = true; }
            transform.SetParent(null);
            scene.Remove(this);
            destroyed = true;
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, active = active, hideFlags = hideFlags };
            var t = copy.transform;
            t.parent = parent;
            parent?.children.Add(t);
            t.localPosition = transform.localPosition;
            t.localRotation = transform.localRotation;
            t.localScale = transform.localScale;
            foreach (var c in components.Skip(1)) copy.components.Add(c.CloneTo(copy));
            foreach (var child in transform.children) child.gameObject.Copy(t);
            return copy;
        }

        internal void ForEachBehaviour(Action<MonoBehaviour> action)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) action(b);
            foreach (var child in transform.children.ToArray()) child.gameObject.ForEachBehaviour(action);
        }

        /// <summary>Calls the named method on every behaviour of this object, with the argument
        /// when the method takes one, as the page's SendMessage does.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            {
                var candidates = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == methodName && m.GetParameters().Length <= 1).ToArray();
                var method = candidates.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? candidates.FirstOrDefault();
                if (method == null) continue;
                received = true;
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>
        /// MemberwiseClone copies every field as it stands, including a behaviour's awake and
        /// started flags and its references to the original's objects. A copy of a behaviour that
        /// has already run Awake and Start therefore gets neither, while Unity runs both on each
        /// new instance and points references inside the copied hierarchy at the copies.
        /// </summary>
        internal Component CloneTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: setting it on a MonoBehaviour calls no OnEnable or OnDisable, as
        /// Unity would.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        bool awake, started;

        /// <summary>Runs the coroutine through to its end at once: a web request completes when it is
        /// sent, and WaitForEndOfFrame waits for nothing.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
                if (routine.Current is IEnumerator inner) StartCoroutine(inner);
            return new Coroutine();
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.gameObject.activeInHierarchy) return;
            Remember(b.GetType().Assembly);
            if (!b.awake) { b.awake = true; b.Call("Awake"); }
            if (b.enabled) b.Call("OnEnable");
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (b.awake && b.enabled && b.gameObject.activeInHierarchy) b.Call("OnDisable");
        }

        void Call(string message)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                try { method.Invoke(this, null); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                return;
            }
        }

        /// <summary>host: one frame. Start once, then Update and LateUpdate, on every active
        /// behaviour; an exception in one is logged and the frame goes on, as in Unity.</summary>
        public static void RunFrame()
        {
            // A fixed step of 60 frames per second, whereas Unity measures the time since the last
            // frame.
            Time.deltaTime = 1f / 60f;
            var live = GameObject.scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy && !b.started)) { b.started = true; b.Call("Start"); }
            foreach (var b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)) b.Call("Update");
            foreach (var b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)) b.Call("LateUpdate");
            Input.touches = new Touch[0];
        }

        static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();
        static readonly HashSet<Assembly> scriptAssemblies = new HashSet<Assembly>();

        /// <summary>Notes the static state of a scripts' assembly as it is before any script runs.</summary>
        static void Remember(Assembly scripts)
        {
            if (!scriptAssemblies.Add(scripts)) return;
            foreach (var type in scripts.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                    initialStatics[field] = field.GetValue(null);
            }
        }

        /// <summary>host: destroys every object and sets the scripts' static state back to its
        /// start, as entering play mode with a domain reload does.</summary>
        public static void ResetScene()
        {
            foreach (var go in GameObject.scene.Where(g => g.transform.parent == null).ToArray()) Destroy(go);
            foreach (var field in initialStatics) field.Key.SetValue(null, field.Value);
            Input.touches = new Touch[0];
            EventSystems.EventSystem.pointersOverUI.Clear();
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        Quaternion local = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get => local; set => local = Quaternion.Normalize(value); }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? local : parent.rotation * local;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * Quaternion.Normalize(value);
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        /// <summary>Unity's Z-X-Y Euler angles of the world rotation, each from 0 to 360.</summary>
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition + local * Vector3.Scale(localScale, p);
            return parent == null ? v : parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(local) * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        /// <summary>Turns about the object's own axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = local * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = local * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Matches direct children by name only, whereas Unity's Find also takes a path such as
        /// "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        /// <summary>Moves under the new parent, keeping the world pose.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = p;
            rotation = r;
            localScale = parent == null ? s : new Vector3(Div(s.x, parent.lossyScale.x), Div(s.y, parent.lossyScale.y), Div(s.z, parent.lossyScale.z));
        }
    }
}
