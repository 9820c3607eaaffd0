// Stand-in for the Unity engine: the loop that calls the scripts, run by the host, and the input it feeds.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Host side: the scene's root objects and the loop, one fixed step at a time.
    /// </summary>
    public static class Engine
    {
        public const float FixedStep = 0.02f;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The number of steps run since the scene was built.
        /// </summary>
        public static int Frame { get; private set; }

        public static IReadOnlyList<GameObject> Scene => Roots;

        /// <summary>
        /// Empties the scene, the prefabs, the saved preferences and the input, for a new scene.
        /// </summary>
        public static void Reset()
        {
            Roots.Clear();
            Coroutines.Clear();
            touching.Clear();
            Resources.Clear();
            PlayerPrefs.DeleteAll();
            Input.Lift();
            Input.EndStep();
            Frame = 0;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)System.Math.Round(seconds / FixedStep); i > 0; i--)
            {
                Step();
            }
        }

        /// <summary>
        /// Awake then Start where not yet called, FixedUpdate, the triggers, Update, then the coroutines,
        /// on active objects only.
        /// </summary>
        public static void Step()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject root in Roots.ToArray())
            {
                scripts.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
                colliders.AddRange(root.GetComponentsInChildren<Collider>());
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.awoken && script.gameObject.activeInHierarchy)
                {
                    script.awoken = true;
                    Send(script, "Awake");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.awoken && !script.started && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            SendAll(scripts, "FixedUpdate");
            Triggers(colliders);
            SendAll(scripts, "Update");
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (Coroutines.Contains(coroutine) && coroutine.resumeFrame <= Frame && coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.Advance();
                }
            }
            Frame++;
            Input.EndStep();
        }

        /// <summary>
        /// A tap on a UI button: pressed for a step, then lifted over it, which invokes onClick.
        /// False when the button is hidden or a CanvasGroup above it does not take input.
        /// </summary>
        public static bool Click(Button button)
        {
            for (Transform t = button.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (!t.gameObject.activeSelf || (group != null && !group.blocksRaycasts))
                {
                    return false;
                }
            }
            EventSystem.pointerOverUI = true;
            Input.Press(Input.mousePosition.x, Input.mousePosition.y);
            Step();
            Input.Lift();
            button.onClick.Invoke();
            Step();
            EventSystem.pointerOverUI = false;
            return true;
        }

        private static void SendAll(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour script in scripts)
            {
                if (script.started && script.gameObject.activeInHierarchy)
                {
                    Send(script, message);
                }
            }
        }

        /// <summary>
        /// Two colliders touch while their centres are closer than the sum of their radii.
        /// </summary>
        private static void Triggers(List<Collider> colliders)
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders)
            {
                foreach (Collider b in colliders)
                {
                    if (a.id < b.id && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            SendBoth(a, b, "OnTriggerEnter");
                        }
                        SendBoth(a, b, "OnTriggerStay");
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (!now.Contains((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    SendBoth(a, b, "OnTriggerExit");
                }
            }
            touching = now;
        }

        private static void SendBoth(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour script in a.gameObject.GetComponents<MonoBehaviour>())
            {
                Send(script, message, b);
            }
            foreach (MonoBehaviour script in b.gameObject.GetComponents<MonoBehaviour>())
            {
                Send(script, message, a);
            }
        }

        /// <summary>
        /// Calls the script's method of that name, private ones too, if it has one. As in the engine, an
        /// exception is reported and the loop goes on.
        /// </summary>
        private static void Send(MonoBehaviour script, string message, params object[] arguments)
        {
            (System.Type, string) key = (script.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                System.Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public static class Input
    {
        private static bool held;
        private static bool up;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount => 0;

        public static bool GetMouseButton(int button) => button == 0 && held;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>
        /// Host side: presses the pointer at a screen pixel, 0,0 being the bottom left.
        /// </summary>
        public static void Press(float x, float y)
        {
            held = true;
            Move(x, y);
        }

        public static void Move(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
        }

        /// <summary>
        /// Host side: lifts the pointer; the next step reads it as lifted.
        /// </summary>
        public static void Lift()
        {
            up = held;
            held = false;
        }

        internal static void EndStep()
        {
            up = false;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        /// <summary>
        /// Set by the host.
        /// </summary>
        public static Resolution currentResolution { get; set; }
    }

    public static class Application
    {
        /// <summary>
        /// Set by the host.
        /// </summary>
        public static string persistentDataPath { get; set; }
    }

    /// <summary>
    /// Kept in memory only.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}
