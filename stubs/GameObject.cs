// Stands in for Unity's engine: game objects, components and transforms, written from their callers
// in src/. A GameObject belongs to the loaded scene until the next scene load destroys it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string name;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>Active itself and under active parents.</summary>
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>The components of this type on every active object.</summary>
        internal static List<T> Active<T>() => all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>
        /// Only sets the flag, where Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// Unity calls a new component's Awake at once when its object is active; here Awake and
        /// Start wait for the next frame of the player loop.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>This object first, then its parents.</summary>
        public T GetComponentInParent<T>() where T : class =>
            GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        /// <summary>This object first, then its children, depth first.</summary>
        public T GetComponentInChildren<T>() where T : class => GetComponent<T>()
            ?? all.Where(o => o.transform.parent == transform).Select(o => o.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>Calls the named method, private or not, on each enabled behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no behaviour has is passed over silently, where Unity's
            // SendMessage logs an error by default.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        /// <summary>
        /// Read-only here; Unity's name can also be set.
        /// </summary>
        public string name => gameObject.name;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    /// <summary>
    /// A child keeps its offset from its parent and moves with it; rotations are not inherited.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform = value;
                position = world;
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// Write-only here; Unity's eulerAngles can also be read.
        /// </summary>
        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal object Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return null;
            }
            return method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        public void StartCoroutine(System.Collections.IEnumerator routine) { Coroutine.Start(this, routine, null); }

        /// <summary>Starts the named method's coroutine; only this form can be stopped by name.</summary>
        public void StartCoroutine(string methodName, object value = null)
        {
            Coroutine.Start(this, (System.Collections.IEnumerator)Call(methodName, value), methodName);
        }

        public void StopCoroutine(string methodName) { Coroutine.Stop(this, methodName); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: resumes each frame, or once its WaitForSeconds has passed.</summary>
    internal class Coroutine
    {
        internal static List<Coroutine> running = new List<Coroutine>();
        readonly MonoBehaviour owner;
        readonly System.Collections.IEnumerator routine;
        readonly string name;
        double resumeAt;
        int resumeFrame;
        bool stopped;

        Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string name)
        {
            this.owner = owner;
            this.routine = routine;
            this.name = name;
        }

        internal static void Start(MonoBehaviour owner, System.Collections.IEnumerator routine, string name)
        {
            Coroutine coroutine = new Coroutine(owner, routine, name);
            running.Add(coroutine);
            coroutine.Step();
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (Coroutine coroutine in running.Where(c => c.owner == owner && c.name == name).ToList())
            {
                coroutine.stopped = true;
                running.Remove(coroutine);
            }
        }

        void Step()
        {
            if (!routine.MoveNext())
            {
                stopped = true;
                running.Remove(this);
                return;
            }
            resumeFrame = Time.frameCount + 1;
            resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        /// <summary>Resumes, after this frame's Update, each coroutine that is due.</summary>
        internal static void ResumeAll()
        {
            foreach (Coroutine coroutine in running.ToList())
            {
                // Coroutines of an inactive object are only paused here and resume if it is
                // activated again; Unity stops them when the object is deactivated.
                if (!coroutine.stopped && coroutine.owner.gameObject.activeInHierarchy
                    && Time.frameCount >= coroutine.resumeFrame && Time.time > coroutine.resumeAt - 1e-4)
                {
                    coroutine.Step();
                }
            }
        }
    }
}
