// Plain stand-in for the Unity engine: time, input, messages, coroutines, scene loading and the
// driver that runs frames for the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool held, down;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// The button argument is ignored, so every button reads the same held flag, whereas Unity
        /// tracks each mouse button separately.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;
    }

    public static class Application
    {
        internal static int? pendingLevel;

        public static void LoadLevel(int index) { pendingLevel = index; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        /// <summary>
        /// Both draw nothing in this stub; in the Unity editor they draw lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Driver
    {
        public const float FrameTime = 1f / 60f;

        static Action buildScene;
        static List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>What the last frame's OnGUI pass drew.</summary>
        public static IReadOnlyList<GUIItem> Drawn => GUI.drawn;

        /// <summary>Sets the screen and loads level 0 with the given scene builder.</summary>
        public static void Start(int width, int height, Action level0)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Screen.width = width;
            Screen.height = height;
            buildScene = level0;
            Time.time = 0;
            Input.held = Input.down = false;
            Application.pendingLevel = null;
            Load();
        }

        static void Load()
        {
            foreach (var c in Object.live.ToArray()) Object.Destroy(c.gameObject);
            coroutines.Clear();
            buildScene();
        }

        /// <summary>Puts the mouse at pixel x, y, counted from the top left as the GUI is.</summary>
        public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, Screen.height - y, 0); }

        public static void Click(float x, float y)
        {
            MoveMouse(x, y);
            Input.held = Input.down = true;
            Frame();
            Input.held = false;
            Frame();
        }

        public static void Drag(float x1, float y1, float x2, float y2, int steps = 5)
        {
            MoveMouse(x1, y1);
            Input.held = Input.down = true;
            Frame();
            for (int i = 1; i <= steps; i++)
            {
                MoveMouse(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps);
                Frame();
            }
            Input.held = false;
            Frame();
        }

        public static void Wait(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end;) Frame();
        }

        public static void Frame()
        {
            var camera = Camera.main;
            if (camera != null)
            {
                var mouse = camera.ScreenToWorldPoint(Input.mousePosition);
                var under = Object.live.OfType<Collider2D>()
                    .Where(c => Distance2D(c.transform.position, mouse) <= c.radius)
                    .OrderBy(c => c.transform.position.z).ThenBy(c => Distance2D(c.transform.position, mouse)).FirstOrDefault();
                if (under != null) Send(under.gameObject.components.ToArray(), "OnMouseOver");
            }
            Send(Object.live.ToArray(), "Update");
            foreach (var entry in coroutines.ToArray())
                if (entry.owner.IsDestroyed) coroutines.Remove(entry);
                else if (Time.time >= entry.resumeAt) Step(entry);
            Send(Object.live.ToArray(), "LateUpdate");
            GUI.drawn = new List<GUIItem>();
            GUI.pressed = Input.down;
            GUI.pressX = Input.mousePosition.x;
            GUI.pressY = Screen.height - Input.mousePosition.y;
            Send(Object.live.ToArray(), "OnGUI");
            Time.time += FrameTime;
            Input.down = false;
            if (Application.pendingLevel != null)
            {
                Application.pendingLevel = null;
                Load();
            }
        }

        static float Distance2D(Vector3 a, Vector3 b) => Vector3.Distance(new Vector3(a.x, a.y, 0), new Vector3(b.x, b.y, 0));

        static void Send(Component[] components, string message)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>())
            {
                if (behaviour.IsDestroyed) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Invoke(behaviour, "Start");
                }
                if (!behaviour.IsDestroyed) Invoke(behaviour, message);
            }
        }

        static void Invoke(MonoBehaviour behaviour, string message)
        {
            var type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            try { method?.Invoke(behaviour, null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) { Step((owner, routine, 0)); }

        static void Step((MonoBehaviour owner, IEnumerator routine, float resumeAt) entry)
        {
            coroutines.Remove(entry);
            try
            {
                if (!entry.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return;
            }
            // Only WaitForSeconds delays a coroutine here, and any other yielded value resumes on
            // the next frame. Unity, by contrast, holds a coroutine that yields WaitForEndOfFrame
            // until the frame is rendered.
            var wait = entry.routine.Current as WaitForSeconds;
            coroutines.Add((entry.owner, entry.routine, Time.time + (wait == null ? 0 : wait.seconds)));
        }
    }
}
