// Stands in for Unity's engine: its player loop, time, input, plain physics, and stand-ins for the
// renderer (camera, animator, gizmos), written from their callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Unity's player loop, one frame at a time: a pending scene load, Awake then Start once per
    /// component, FixedUpdate, the physics step, Update, the coroutines, then a scene load asked
    /// for during the frame. Inactive objects and disabled behaviours are skipped.
    /// </summary>
    public static class PlayerLoop
    {
        public static void Frame(float deltaTime)
        {
            Load();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Awaken();
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            Send("FixedUpdate");
            Physics.Step(deltaTime);
            Send("Update");
            Coroutine.ResumeAll();
            Load();
            Input.EndFrame();
        }

        static List<MonoBehaviour> Live() => GameObject.Active<MonoBehaviour>().Where(b => b.enabled).ToList();

        static void Send(string methodName)
        {
            foreach (MonoBehaviour behaviour in Live())
            {
                behaviour.Call(methodName);
            }
        }

        static void Awaken()
        {
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
        }

        /// <summary>A scene load destroys every object and builds the scene anew, then wakes it.</summary>
        static void Load()
        {
            if (SceneManager.LoadPending())
            {
                Physics.contacts.Clear();
                Awaken();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { R, Escape }

    /// <summary>What is held is set by the start, or a test, by button, key and axis name.</summary>
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Holds these buttons and keys, and these axis values, from the next frame on.</summary>
        public static void Hold(IEnumerable<string> names, IDictionary<string, float> axisValues = null)
        {
            held = new HashSet<string>(names);
            axes = new Dictionary<string, float>(axisValues ?? new Dictionary<string, float>());
        }

        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        /// <summary>True on the first frame held only.</summary>
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldBefore.Contains(buttonName);
        public static bool GetKey(KeyCode key) => GetButton(key.ToString());
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        internal static void EndFrame() { heldBefore = new HashSet<string>(held); }
    }

    public static class Debug
    {
        /// <summary>Unity's console: standard error, apart from the start's status lines.</summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Stands in for the editor's drawing: keeps the colour, draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public class Camera : Behaviour { }

    /// <summary>Plays nothing; keeps its bools and speed.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    /// <summary>Moves by its velocity each physics step; no gravity and no collision response.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box around its object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        internal Collision(GameObject other) { gameObject = other; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// The level's floor slows a sliding body as Unity's default friction (0.6) under gravity
        /// would; only across the ground, so nothing falls or lands.
        /// </summary>
        const float floorFriction = 0.6f * 9.81f;
        internal static Dictionary<(BoxCollider, BoxCollider), bool> contacts = new Dictionary<(BoxCollider, BoxCollider), bool>();

        static List<BoxCollider> Enabled() => GameObject.Active<BoxCollider>().Where(c => c.enabled).ToList();

        /// <summary>
        /// Moves each body, then sends OnTriggerEnter, then Stay on each step, and Exit to pairs with a trigger, and
        /// OnCollisionEnter once to other pairs that come to overlap.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in GameObject.Active<Rigidbody>())
            {
                body.transform.position += body.velocity * deltaTime;
                Vector3 across = new Vector3(body.velocity.x, 0, body.velocity.z);
                body.velocity = across.normalized * Mathf.MoveTowards(across.magnitude, 0, floorFriction * deltaTime) + new Vector3(0, body.velocity.y, 0);
            }
            List<BoxCollider> colliders = Enabled();
            var now = new Dictionary<(BoxCollider, BoxCollider), bool>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && Overlap(a, b))
                    {
                        now[(a, b)] = a.isTrigger || b.isTrigger;
                    }
                }
            }
            foreach (var ((a, b), trigger) in now)
            {
                bool entering = !contacts.ContainsKey((a, b));
                if (trigger)
                {
                    if (entering)
                    {
                        Message(a, b, "OnTriggerEnter");
                    }
                    Message(a, b, "OnTriggerStay");
                }
                else if (entering)
                {
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision(b.gameObject));
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision(a.gameObject));
                }
            }
            foreach (var ((a, b), trigger) in contacts.Where(c => c.Value && !now.ContainsKey(c.Key)))
            {
                Message(a, b, "OnTriggerExit");
            }
            contacts = now;
        }

        static void Message(Collider a, Collider b, string methodName)
        {
            a.gameObject.SendMessage(methodName, b);
            b.gameObject.SendMessage(methodName, a);
        }

        static bool Overlap(BoxCollider a, BoxCollider b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        /// <summary>
        /// The nearest box on a layer in layerMask along the ray within maxDistance, passing over boxes
        /// that hold the origin.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float nearest = maxDistance;
            foreach (BoxCollider box in Enabled().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float enter = 0, exit = float.MaxValue;
                float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
                float[] lo = { box.min.x, box.min.y, box.min.z }, hi = { box.max.x, box.max.y, box.max.z };
                for (int axis = 0; axis < 3; axis++)
                {
                    if (d[axis] == 0)
                    {
                        if (o[axis] < lo[axis] || o[axis] > hi[axis])
                        {
                            exit = -1;
                        }
                        continue;
                    }
                    float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > 0 && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
