// Stand-in for the Unity engine: the frame loop, scene loading, coroutines, input, the device and the log.
// The host (example/, the tests) registers the scenes as code, sets the device and drives the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public readonly record struct Label(string Text, float Y, Color Color);

        private sealed class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public object Wait;
            public float Until;
            public int Frame;
        }

        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<Label> Drawn = new List<Label>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Routine> Routines = new List<Routine>();
        internal static bool Building;
        private static int _frame;

        // destroys every object, kept ones too, and forgets the scenes
        public static void Reset()
        {
            foreach (var go in Objects.ToList()) Object.Destroy(go);
            Routines.Clear();
            Scenes.Clear();
            Application.loadedLevelName = null;
            Input.gyro.enabled = false;
        }

        public static void Frame()
        {
            Drawn.Clear();
            GUILayout.Y = 0;
            Broadcast("Start", true);
            Broadcast("Update");
            Step(false);
            Event.current = new Event { type = Input.Pressed ? EventType.MouseDown : EventType.Repaint };
            Broadcast("OnGUI");
            Step(true);
            Time.time += Time.deltaTime;
            _frame++;
        }

        public static void Run(float seconds)
        {
            for (int i = (int) Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        // presses mouse button 0 at a screen point (pixels, origin bottom left) for one frame
        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.Pressed = true;
            Frame();
            Input.Pressed = false;
        }

        internal static void Load(string name)
        {
            if (!Scenes.TryGetValue(name ?? "", out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (var go in Objects.Where(g => !g.Keep).ToList()) Object.Destroy(go);
            Application.loadedLevelName = name;
            Building = true;
            build();
            Building = false;
            foreach (var c in Objects.SelectMany(g => g.Components).Where(c => !c.Awoken).ToList()) c.Wake();
        }

        private static void Broadcast(string message, bool once = false)
        {
            foreach (var b in Objects.SelectMany(g => g.Components).OfType<MonoBehaviour>().ToList())
            {
                if (b.Destroyed || !b.enabled || !b.gameObject.activeSelf || (once && b.Started)) continue;
                b.Started |= once;
                b.Send(message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { Owner = owner, Body = body });

        private static void Resume(Routine r)
        {
            Routines.Remove(r);
            if (r.Owner == null || !r.Body.MoveNext()) return;
            r.Wait = r.Body.Current;
            r.Until = Time.time + ((r.Wait as WaitForSeconds)?.Seconds ?? 0);
            r.Frame = _frame;
            Routines.Add(r);
        }

        // null, WaitForSeconds and AsyncOperation resume after the Updates of a later frame; WaitForEndOfFrame at the end of this one
        private static void Step(bool endOfFrame)
        {
            foreach (var r in Routines.ToList())
            {
                if (r.Wait is WaitForEndOfFrame != endOfFrame) continue;
                if (endOfFrame || r.Owner == null || (r.Frame < _frame && Time.time >= r.Until)) Resume(r); // Resume drops a stopped one
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    // the stand-in loads a scene at once: the operation is done when it is returned
    public sealed class AsyncOperation { }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static bool isEditor { get; set; } // set by the host

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.Load(name);
            return new AsyncOperation();
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f; // fixed, so that runs repeat exactly
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool Pressed;
        public static Vector3 mousePosition { get; internal set; }
        public static Gyroscope gyro { get; } = new Gyroscope();
        /// <summary>
        /// Only button 0 ever reports a press in this stub. Unity reports presses of any mouse
        /// button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => Pressed && 0 == button;
    }

    // the device's gyroscope: the host sets its attitude (right-handed), read only while it is enabled
    public sealed class Gyroscope
    {
        private Quaternion _attitude = Quaternion.identity;
        public bool enabled { get; set; }
        public Quaternion attitude { get => enabled ? _attitude : Quaternion.identity; set => _attitude = value; }
    }

    /// <summary>
    /// The host sets the size and dpi here. In Unity these are read-only and come from the device.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static float dpi { get; set; }
    }

    /// <summary>
    /// Both values are settable here so that the host can fake a device. In Unity they are
    /// read-only and describe the real device.
    /// </summary>
    public static class SystemInfo
    {
        public static bool supportsGyroscope { get; set; }
        public static string deviceModel { get; set; } = "";
    }

    public enum EventType { Repaint, MouseDown }

    public sealed class Event
    {
        public static Event current { get; internal set; } = new Event();
        public EventType type { get; internal set; }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
    }

    public static class GUILayout
    {
        internal static float Y;
        public static void Space(float pixels) => Y += pixels;
        public static void Label(string text) => Engine.Drawn.Add(new Engine.Label(text, Y, GUI.color));
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
