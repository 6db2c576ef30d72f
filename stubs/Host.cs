// Stand-in for the engine's player loop: the scene's objects, the frame (Start, FixedUpdate, triggers,
// Update, coroutines, then Destroy and scene loads) and the input a host feeds it. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static bool pressed;
        internal static KeyCode? key;
        static Button clicked;
        static int frame;

        public static bool Quit { get; internal set; }

        internal class Routine
        {
            public IEnumerator routine;
            public float wait;
            public int frame;
            public bool done;
        }

        // The active objects of the scene, in scene order.
        public static IEnumerable<GameObject> Active()
        {
            return scene.Where(g => g.activeInHierarchy).ToList();
        }

        // The build settings: the scenes a host can load by name.
        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        public static bool HasScene(string name)
        {
            return builders.ContainsKey(name);
        }

        // Loads a scene at once, outside a frame.
        public static void Load(string name)
        {
            foreach (var g in scene.ToList())
            {
                Kill(g);
            }
            scene.Clear();
            destroyQueue.Clear();
            touching.Clear();
            activeScene = name;
            Quit = false;
            builders[name]();
        }

        // Keeps a made object out of the scene, as a prefab.
        public static GameObject MakePrefab(GameObject prefab)
        {
            foreach (var t in prefab.GetComponentsInChildren<Transform>())
            {
                scene.Remove(t.gameObject);
            }
            return prefab;
        }

        public static void Mouse(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
        }

        // A left press on the world at (x, y), seen for one frame.
        public static void Click(float x, float y)
        {
            Mouse(x, y);
            pressed = true;
            Frame();
        }

        public static void Key(KeyCode code)
        {
            key = code;
            Frame();
        }

        // Clicks the active UI button of that name in the next frame, as the event system does in
        // its Update: the button is selected and invoked while it is interactable.
        public static bool Button(string name)
        {
            clicked = Active().Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.name == name && b.enabled);
            if (clicked == null)
            {
                return false;
            }
            Frame();
            return true;
        }

        static void Click(Button button)
        {
            if (button != null && button.interactable)
            {
                if (EventSystem.current != null)
                {
                    EventSystem.current.currentSelectedGameObject = button.gameObject;
                }
                try
                {
                    button.onClick.Invoke();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !Quit; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            foreach (var b in Behaviours())
            {
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
            }
            Triggers();
            if (clicked != null)
            {
                Click(clicked);
                clicked = null;
            }
            Send("Update");
            Routines();
            if (pressed && EventSystem.current != null)
            {
                EventSystem.current.currentSelectedGameObject = null;
            }
            pressed = false;
            key = null;
            foreach (var g in destroyQueue.ToList())
            {
                g.transform.parent = null;
                Kill(g);
            }
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            scene.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
            g.transform.children.ForEach(c => Kill(c.gameObject));
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static bool Alive(MonoBehaviour b)
        {
            return b != null && b.enabled && b.gameObject.activeInHierarchy;
        }

        // Behaviours enabled when the phase starts get the message, while they stay enabled.
        static void Send(string message)
        {
            foreach (var b in Behaviours())
            {
                if (b.started && Alive(b))
                {
                    Send(b, message);
                }
            }
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        // An exception from a script is printed and the frame goes on.
        internal static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")");
        }

        static void Triggers()
        {
            var colliders = Active().SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && a.Overlaps(b))
                    {
                        now.Add((a, b));
                        Message(a.gameObject, "OnTriggerStay2D", b);
                        Message(b.gameObject, "OnTriggerStay2D", a);
                    }
                }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)))
            {
                Message(a.gameObject, "OnTriggerExit2D", b);
                Message(b.gameObject, "OnTriggerExit2D", a);
            }
            touching = now;
        }

        static void Message(GameObject g, string message, Collider2D other)
        {
            if (g != null && g.activeInHierarchy)
            {
                foreach (var b in g.components.OfType<MonoBehaviour>().Where(Alive).ToList())
                {
                    Send(b, message, other);
                }
            }
        }

        static void Routines()
        {
            foreach (var g in scene.ToList())
            {
                foreach (var b in g.components.OfType<MonoBehaviour>())
                {
                    if (!g.activeInHierarchy)
                    {
                        b.StopAllCoroutines();
                    }
                    foreach (var r in b.routines.ToList())
                    {
                        if (r.done || r.frame == frame)
                        {
                            continue;
                        }
                        r.wait -= Time.deltaTime;
                        if (r.wait <= 0.0001f)
                        {
                            Step(r);
                        }
                    }
                    b.routines.RemoveAll(r => r.done);
                }
            }
        }

        // Runs a coroutine to its next yield: null resumes next frame, WaitForSeconds in scaled time.
        internal static void Step(Routine r)
        {
            r.frame = frame;
            try
            {
                if (r.routine.MoveNext())
                {
                    r.wait = r.routine.Current is WaitForSeconds w ? w.seconds : 0;
                }
                else
                {
                    r.done = true;
                }
            }
            catch (Exception e)
            {
                r.done = true;
                Report(e);
            }
        }

        // The fields the engine serializes: public or [SerializeField], not [NonSerialized].
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized && !field.IsInitOnly)
                    {
                        yield return field;
                    }
                }
            }
        }
    }
}
