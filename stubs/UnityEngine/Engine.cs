// Stands in for Unity's engine: the handle that the Unity player, editor and project settings would be.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Members Unity has no name for, used only by host/ and the tests: they hold the scenes and
    /// prefabs, run frames, set the script execution order, and give input.
    /// </summary>
    public static class Engine
    {
        /// <summary>Unscaled length of one frame in seconds.</summary>
        public const float FrameTime = 0.02f;
        /// <summary>The folder Resources reads files from.</summary>
        public static string ResourcesFolder = DefaultResources();
        /// <summary>Where Debug writes; Console.WriteLine by default.</summary>
        public static Action<string> Log = Console.WriteLine;
        /// <summary>Exceptions thrown by script callbacks and coroutines, as text.</summary>
        public static List<string> Errors = new List<string>();
        /// <summary>Whether GetComponent of a missing type adds one (by default: a non-abstract engine component).</summary>
        public static Func<Type, bool> MadeOnLookup = DefaultMadeOnLookup;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>Application.persistentDataPath.</summary>
        public static string PersistentDataPath { get; set; } = DefaultSave();
        /// <summary>What the last OnGUI pass drew, in order ("Label: text", "Button: text", ...).</summary>
        public static List<string> Gui = new List<string>();

        static string DefaultResources() { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        static string DefaultSave() { return Path.Combine(Directory.GetCurrentDirectory(), "save"); }

        /// <summary>A non-abstract engine component (UnityEngine assembly).</summary>
        static bool DefaultMadeOnLookup(Type type)
        {
            return type.Assembly == typeof(Component).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
        }

        /// <summary>A fresh engine (Log is kept).</summary>
        public static void Reset()
        {
            Loop.Reset();
            Resources.Reset();
            Physics.Reset();
            LayerMask.Reset();
            Input.Reset();
            GUI.Reset();
            Errors.Clear();
            MadeOnLookup = DefaultMadeOnLookup;
            ResourcesFolder = DefaultResources();
            PersistentDataPath = DefaultSave();
            QuitRequested = false;
        }

        /// <summary>Registers a scene builder for Application.LoadLevel(name). While it runs, Awake and
        /// OnEnable of the new objects wait; afterwards they run in execution order.</summary>
        public static void AddScene(string name, Action build) { Loop.scenes[name] = build; }

        /// <summary>Script execution order of a script type: lower runs first; 0 by default.</summary>
        public static void SetOrder(Type script, int order) { Loop.orders[script] = order; Loop.OrderChanged(); }

        /// <summary>A new prefab root (an asset outside every scene) that Resources.Load/LoadAll find
        /// under the folder path; objects parented under it are assets too.</summary>
        public static GameObject Prefab(string path, string name)
        {
            var g = new GameObject(name) { assetRoot = true };
            Resources.prefabs.Add(new KeyValuePair<string, GameObject>(path.Trim('/'), g));
            return g;
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame() { Loop.Frame(); }

        /// <summary>Runs frames for that many unscaled seconds, at least one.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < n; i++) Loop.Frame();
        }

        /// <summary>The scene object at the path from a root name, inactive ones included; creates nothing.
        /// A part written Name#N is the Nth child of that name, counting from 1.</summary>
        public static GameObject Lookup(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in Loop.objects)
            {
                if (g.transform.parent != null || g.name != parts[0] || !g.InScene) continue;
                Transform t = g.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        static Transform Child(Transform parent, string part)
        {
            int hash = part.LastIndexOf('#'), nth;
            if (hash > 0 && int.TryParse(part.Substring(hash + 1), out nth)) part = part.Substring(0, hash);
            else nth = 1;
            return parent.children.Where(c => c.gameObject.name == part).ElementAtOrDefault(nth - 1);
        }

        /// <summary>The key is down (GetKey and GetKeyDown) during the next frame only.</summary>
        public static void Key(KeyCode key) { Input.keys.Add(key); }
        /// <summary>Input.acceleration = (x, 0, 0).</summary>
        public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0, 0); }
        /// <summary>Mouse position in screen pixels and button 0.</summary>
        public static void Mouse(float x, float y, bool down) { Input.Mouse(x, y, down); }
        /// <summary>OnApplicationPause(paused) on every active, enabled script, now.</summary>
        public static void ApplicationPause(bool paused) { Loop.ApplicationPause(paused); }
        /// <summary>The next OnGUI pass's button with that label returns true (once).</summary>
        public static void ClickGui(string label) { GUI.click = label; }
        /// <summary>The next OnGUI pass's first TextField returns this text (once).</summary>
        public static void TypeGui(string text) { GUI.typed = text; }
    }
}
