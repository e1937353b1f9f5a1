// Stand-in for the Unity player around the scripts (not Unity's code): it runs frames, sends the
// lifecycle messages, steps coroutines, loads the scenes the host registered, delivers pointer
// events and reads the web-server stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        internal static int frame;
        static GameObject pressed, hovered;

        /// <summary>Every active object, in the order they were made.</summary>
        public static List<GameObject> activeObjects => objects.Where(o => o.activeInHierarchy).ToList();

        /// <summary>A fresh start: every object goes, kept or not, and the clock returns to 0.</summary>
        public static void reset()
        {
            foreach (GameObject o in objects.ToList()) Object.Destroy(o);
            assets.Clear();
            scenes.Clear();
            routines.Clear();
            pendingScene = null;
            pressed = hovered = null;
            frame = 0;
            Time.time = 0f;
        }

        public static void registerScene(string name, Action build) => scenes[name] = build;

        /// <summary>An asset for Resources.Load; a game object leaves the scene to become one.</summary>
        public static void registerAsset(string path, Object asset)
        {
            if (asset is GameObject go) leaveScene(go);
            assets[path] = asset;
        }

        static void leaveScene(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform) leaveScene(child.gameObject);
        }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, then a scene load asked for.</summary>
        public static void runFrame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            foreach (MonoBehaviour b in behaviours().Where(b => !b.started))
            {
                if (live(b))
                {
                    b.started = true;
                    send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours()) if (b.started && live(b)) send(b, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (frame >= r.frame && Time.time >= r.time - 0.0001f) step(r);
            }
            foreach (MonoBehaviour b in behaviours()) if (b.started && live(b)) send(b, "LateUpdate");
            if (pendingScene != null) loadScene();
            Array.Clear(Input.down);
            Array.Clear(Input.up);
            Input.keys.Clear();
        }

        static List<MonoBehaviour> behaviours() => activeObjects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void loadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject o in objects.ToList()) if (!o.kept && !o.transform.parent) Object.Destroy(o);
            Console.WriteLine("scene: " + name);
            scenes[name]();
        }

        /// <summary>Awake (the first time) and OnEnable for an object that has become active, and its children.</summary>
        internal static void activate(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (go.activeInHierarchy) awake(b);
            foreach (Transform child in go.transform) if (child.gameObject.activeInHierarchy) activate(child.gameObject);
        }

        internal static void awake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) send(b, "OnEnable");
        }

        // The scripts' messages may be private and may sit in a base class.
        static void send(MonoBehaviour b, string message)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(b.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>The first step runs at once, then one step a frame, or after the seconds it waits for.</summary>
        internal static void startRoutine(MonoBehaviour owner, IEnumerator steps) => step(new Routine { owner = owner, steps = steps });

        static void step(Routine r)
        {
            routines.Remove(r);
            if (!r.steps.MoveNext()) return;
            r.frame = frame + 1;
            r.time = r.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            routines.Add(r);
        }

        /// <summary>The mouse goes down at a screen point, pressing the world object under it.</summary>
        public static void mouseDown(Vector3 position)
        {
            Input.mousePosition = position;
            Input.down[0] = true;
            hover(position);
            pressed = hovered;
            press(pressed);
        }

        /// <summary>The mouse moves; the object it leaves is told so.</summary>
        public static void mouseMove(Vector3 position)
        {
            Input.mousePosition = position;
            hover(position);
        }

        /// <summary>The mouse goes up; the object it pressed is released.</summary>
        public static void mouseUp(Vector3 position)
        {
            Input.mousePosition = position;
            Input.up[0] = true;
            hover(position);
            release(pressed);
            pressed = null;
        }

        public static void press(GameObject go) => send<IPointerDownHandler>(go, h => h.OnPointerDown(new PointerEventData()));
        public static void release(GameObject go) => send<IPointerUpHandler>(go, h => h.OnPointerUp(new PointerEventData()));
        public static void keyDown(KeyCode key) => Input.keys.Add(key);

        static void hover(Vector3 position)
        {
            GameObject now = objectAt(position);
            if (hovered && now != hovered) send<IPointerExitHandler>(hovered, h => h.OnPointerExit(new PointerEventData()));
            hovered = now;
        }

        // The nearest collider under the point, or the first of its parents that takes pointer events.
        static GameObject objectAt(Vector3 position)
        {
            Camera camera = Camera.main;
            if (!camera) return null;
            RaycastHit2D hit = Physics2D.GetRayIntersection(camera.ScreenPointToRay(position), Mathf.Infinity);
            for (Transform t = hit ? hit.collider.transform : null; t; t = t.parent)
                if (t.gameObject.components.Any(c => c is IPointerDownHandler || c is IPointerUpHandler || c is IPointerExitHandler)) return t.gameObject;
            return null;
        }

        static void send<T>(GameObject go, Action<T> call)
        {
            if (!go || !go.activeInHierarchy) return;
            foreach (T handler in go.components.OfType<T>().ToList()) if (!(handler is Behaviour b) || b.enabled) call(handler);
        }

        /// <summary>The file that stands for an address: WEB_ROOT/HOST/PATH, by default under the project's stubs/web.</summary>
        public static byte[] readWeb(string url, out string error)
        {
            Uri address = new Uri(url);
            string file = Path.Combine(webRoot(), address.Host, address.AbsolutePath.TrimStart('/'));
            error = File.Exists(file) ? null : "404 Not Found";
            return error == null ? File.ReadAllBytes(file) : null;
        }

        static string webRoot()
        {
            string root = Environment.GetEnvironmentVariable("WEB_ROOT");
            if (!string.IsNullOrEmpty(root)) return root;
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "web"))) return Path.Combine(dir.FullName, "stubs", "web");
            return Path.Combine("stubs", "web");
        }
    }
}
