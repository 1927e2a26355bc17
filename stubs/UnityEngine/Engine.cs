// Stand-in for Unity's engine: the frame loop, level loading, time, input and resources.
// The start (example/) registers the scenes and prefabs, sets each frame's input and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public int frame; public float time; }

        public static readonly List<Action> scenes = new List<Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> dying = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static int frame, pendingLevel = -1;

        // Starts afresh with these scenes and loads scene 0.
        public static void Boot(IEnumerable<Action> sceneBuilders)
        {
            scenes.Clear();
            scenes.AddRange(sceneBuilders);
            objects.Clear();
            dying.Clear();
            routines.Clear();
            frame = 0;
            AudioSource.played.Clear();
            Application.platform = RuntimePlatform.WindowsPlayer;
            Load(0);
        }

        static void Load(int level)
        {
            foreach (var g in objects.Where(g => g.transform.parent is null && !g.keep).ToArray()) Remove(g, true);
            pendingLevel = -1;
            Application.loadedLevel = level;
            scenes[level]();
        }

        // Takes an object and its children out of the scene: destroyed, or kept aside as a prefab.
        internal static void Remove(GameObject g, bool destroy)
        {
            objects.Remove(g);
            g.destroyed |= destroy;
            foreach (var child in g.transform.children.ToArray()) Remove(child.gameObject, destroy);
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());

        public static void Frame()
        {
            frame++;
            var scripts = Scripts().ToArray();
            foreach (var s in scripts)
                if (!s.started && s.gameObject.alive && s.gameObject.activeInHierarchy)
                {
                    s.started = true;
                    Send(s, "Start", null);
                }
            foreach (var body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            foreach (var s in scripts)
                if (s.started && s.gameObject.alive && s.gameObject.activeInHierarchy) Send(s, "Update", null);
            foreach (var r in routines.ToArray())
                if (!r.owner.alive) routines.Remove(r);
                else if (frame >= r.frame && Time.time + 0.0001f >= r.time) Step(r);

            foreach (var g in dying.ToArray()) Remove(g, true);
            dying.Clear();
            Input.mouseDown = Input.spaceDown = false;
            Input.touches.Clear();
            if (pendingLevel >= 0) Load(pendingLevel);
        }

        // Sends a message to every script on the object, as GameObject.SendMessage does.
        public static void Send(GameObject target, string message, object argument)
        {
            if (target == null) return;
            foreach (var s in target.components.OfType<MonoBehaviour>().ToArray()) Send(s, message, argument);
        }

        static void Send(MonoBehaviour script, string message, object argument)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            var result = method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
            if (result is IEnumerator routine) Run(script, routine);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.steps.MoveNext()) { routines.Remove(r); return; }
            r.frame = frame + 1;
            r.time = r.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static int loadedLevel;
        public static int levelCount => Engine.scenes.Count;

        // Loads at the end of the frame.
        public static void LoadLevel(int level) => Engine.pendingLevel = level;
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at a sixtieth of a second in this stub, where Unity measures each frame; time is
        /// the frame count over 60, so after 120 frames it is 2.
        /// </summary>
        public const float deltaTime = 1f / 60f;
        public static float time => Engine.frame / 60f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 960 by 640 here, unlike Unity, where these give the current screen size.
        /// </summary>
        public const int width = 960, height = 640;
    }

    public struct Touch { public Vector2 position; }

    public static class Input
    {
        // Set by the start for one frame.
        public static bool mouseDown, spaceDown;
        public static readonly List<Vector2> touches = new List<Vector2>();

        /// <summary>
        /// Only the left button (0) and the Space key ever report a press here; Unity reports every
        /// button and key.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Space && spaceDown;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => new Touch { position = touches[index] };
    }

    public static class Resources
    {
        // Registered by the start: builds the prefab at that path.
        public static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// The type argument is ignored in this stub, unlike Unity, which returns only an asset of
        /// that type.
        /// </summary>
        public static Object Load(string path, Type type) => Load(path);

        // Art that is missing here is a blank placeholder named after its path.
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var found)) return found;
            Object asset = null;
            if (path.StartsWith("Prefabs/") && prefabs.TryGetValue(path, out var build))
            {
                var prefab = build();
                Engine.Remove(prefab, false);
                asset = prefab;
            }
            else if (path.StartsWith("Sounds/")) asset = new AudioClip();
            else if (path.StartsWith("Fonts/")) asset = new Font();
            else if (path.StartsWith("Materials/")) asset = new Material();
            if (asset != null && !(asset is GameObject)) asset.name = path;
            return loaded[path] = asset;
        }
    }
}
