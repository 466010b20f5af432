// A plain stand-in for the Unity engine (not the engine): the loaded scene and its frames, scene
// loads, coroutines, trigger contacts, input, assets and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every object of the loaded scene, children included. Prefabs are not in it.
        /// </summary>
        public static List<GameObject> scene = new List<GameObject>();
        /// <summary>
        /// The start's builders of the scenes, by name.
        /// </summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        internal static List<GameObject> doomed = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine)> routines = new(), fresh = new();
        static HashSet<(Collider, Collider)> touching = new();

        /// <summary>
        /// Disables and destroys the current scene and builds the named one; Awake and OnEnable run
        /// once all its objects exist.
        /// </summary>
        public static void Load(string name)
        {
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
                Call(b, "OnDisable");
            foreach (GameObject g in scene)
                g.destroyed = true;
            scene.Clear();
            scenes[name]();
            foreach (GameObject g in scene.ToArray())
                Wake(g);
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started))
                Call(b, "FixedUpdate");
            Simulate();
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started))
                Call(b, "Update");
            foreach (var r in routines.ToArray())
                if (r.owner == null || !Step(r.routine))
                    routines.Remove(r);
            routines.AddRange(fresh);
            fresh.Clear();

            foreach (GameObject d in doomed)
            {
                d.transform.Attach(null);
                foreach (GameObject g in d.Tree())
                    g.destroyed = true;
            }
            doomed.Clear();
            scene.RemoveAll(g => g.destroyed);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        /// <summary>
        /// Every component of type T on the active objects of the loaded scene, in scene order.
        /// </summary>
        public static List<T> Active<T>() where T : Component
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        /// <summary>
        /// Calls the named method, public or not, if the target has it; what it throws is printed.
        /// </summary>
        public static void Call(object target, string method, params object[] args)
        {
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                Call(b, "OnEnable");
            }
        }

        /// <summary>
        /// Runs to the first yield at once; each yield then waits one frame.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (Step(routine))
                fresh.Add((owner, routine));
        }

        static bool Step(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
        }

        /// <summary>
        /// Moves bodies that are not kinematic, then sends OnTriggerEnter for each trigger collider
        /// that a collider which is not a trigger has started to overlap.
        /// </summary>
        static void Simulate()
        {
            foreach (Rigidbody body in Active<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.velocity += Vector3.up * (-9.81f * Time.deltaTime);
                body.transform.position += body.velocity * Time.deltaTime;
                // spin is in radians a second.
                body.transform.Rotate(body.spin, Time.deltaTime * 57.3f);
            }

            List<Collider> colliders = Active<Collider>();
            List<Collider> solids = colliders.Where(c => !c.isTrigger).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                foreach (Collider other in solids.Where(c => Overlap(trigger, c)))
                {
                    if (!touching.Contains((trigger, other)))
                    {
                        Enter(trigger, other);
                        Enter(other, trigger);
                    }
                    now.Add((trigger, other));
                }
            touching = now;
        }

        /// <summary>
        /// Boxes of edge size around the transforms' positions.
        /// </summary>
        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            float reach = (a.size + b.size) / 2;
            return Math.Abs(d.x) < reach && Math.Abs(d.y) < reach && Math.Abs(d.z) < reach;
        }

        static void Enter(Collider to, Collider other)
        {
            GameObject body = to.GetComponentInParent<Rigidbody>()?.gameObject;
            foreach (GameObject g in new[] { to.gameObject, body }.Where(g => g != null).Distinct())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                    Call(b, "OnTriggerEnter", other);
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class Input
    {
        /// <summary>
        /// The buttons and keys that the start holds down for the coming frame.
        /// </summary>
        public static HashSet<string> down = new HashSet<string>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0f;
    }

    public enum KeyCode
    {
        Escape,
    }

    public static class Resources
    {
        static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        /// <summary>
        /// Registers a prefab that the start built; it leaves the scene.
        /// </summary>
        public static void Add(string path, GameObject prefab)
        {
            assets[path] = prefab;
            foreach (GameObject g in prefab.Tree())
                Engine.scene.Remove(g);
        }

        public static T Load<T>(string path) where T : Object => assets.GetValueOrDefault(path) as T;
        public static T[] LoadAll<T>(string folder) where T : Object
        {
            return assets.Where(a => a.Key.StartsWith(folder + "/")).Select(a => a.Value).OfType<T>().ToArray();
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit: the start runs no more frames.
        /// </summary>
        public static bool hasQuit;

        public static void Quit() => hasQuit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The load happens at the end of the frame.
        /// </summary>
        public static void LoadScene(string name) => Engine.pendingScene = name;
    }
}
