// Stands in for Unity's engine: the player loop (messages, Start, updates, coroutines, Invoke,
// deferred Destroy, scene loads). Engine.cs is the host's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    internal sealed class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double due;
        internal float rate;
    }

    internal static class Loop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static MonoBehaviour[] sorted;
        internal static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string loadedLevel = "";
        internal static bool building;
        static int seqCounter;

        internal static double time, fixedAccumulator;
        internal static float frameDelta, timeScale = 1f, fixedDelta = 0.02f;
        internal static int frameCount;
        internal static bool inFixed;

        internal static int NextSeq() { return ++seqCounter; }

        internal static void AddBehaviour(MonoBehaviour m) { behaviours.Add(m); sorted = null; }

        internal static int Order(MonoBehaviour m) { return orders.TryGetValue(m.GetType(), out int o) ? o : 0; }
        static int Compare(MonoBehaviour a, MonoBehaviour b)
        {
            int c = Order(a).CompareTo(Order(b));
            return c != 0 ? c : a.seq.CompareTo(b.seq);
        }
        internal static MonoBehaviour[] Sorted()
        {
            if (sorted == null) { sorted = behaviours.ToArray(); Array.Sort(sorted, Compare); }
            return sorted;
        }
        internal static void OrderChanged() { sorted = null; }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived instance method of that name and parameter count, any visibility,
        /// declared below MonoBehaviour; null if none.</summary>
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == parameters) { found = mi; break; }
            methods[(type, name, parameters)] = found;
            return found;
        }

        /// <summary>Calls a message on a script; an exception is logged and the loop goes on.</summary>
        internal static bool Call(MonoBehaviour m, string name, object arg = null, bool withArg = false)
        {
            MethodInfo mi = Method(m.GetType(), name, withArg ? 1 : 0);
            if (mi == null) return false;
            try
            {
                object r = mi.Invoke(m, withArg ? new[] { arg } : null);
                if (r is IEnumerator e) StartCoroutine(m, e);
            }
            catch (Exception e) { Report(e); }
            return true;
        }

        /// <summary>SendMessage: the one-parameter method when a value is given (or no other exists).
        /// As with engine callbacks, an exception is logged and the caller goes on.</summary>
        internal static bool Send(MonoBehaviour m, string name, object value)
        {
            MethodInfo m1 = Method(m.GetType(), name, 1), m0 = Method(m.GetType(), name, 0);
            bool one = m1 != null && (value != null || m0 == null);
            return one ? Call(m, name, value, true) : Call(m, name);
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string text = e.ToString();
            Engine.Errors.Add(text);
            Engine.Log?.Invoke("Exception: " + text);
        }

        // ---- activation: Awake, OnEnable, OnDisable ----
        static void Collect(Transform t, List<Component> list)
        {
            list.AddRange(t.gameObject.components);
            foreach (Transform c in t.children.ToArray()) Collect(c, list);
        }

        /// <summary>Brings every component under the object up to date with its active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.destroyed) return;
            var list = new List<Component>();
            Collect(go.transform, list);
            foreach (Component c in list) RefreshOne(c);
        }

        internal static void RefreshOne(Component c)
        {
            if (building || c.destroyed || c.go == null) return;
            bool active = c.go.Running;
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null)
            {
                if (active && !m.awoken) { m.awoken = true; Call(m, "Awake"); active = c.go.Running && !c.destroyed; }
                if (!active) StopCoroutines(m);
            }
            if (!(c is Behaviour b)) return;
            bool live = active && b.enabledField && !b.destroyed;
            if (live == b.live) return;
            b.live = live;
            if (m != null)
            {
                if (live && !m.started) startQueue.Add(m);
                Call(m, live ? "OnEnable" : "OnDisable");
            }
            b.Running(live);
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.Alive || !owner.go.Running)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frameCount;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    foreach (Coroutine waiting in coroutines.ToArray())
                        if (ReferenceEquals(waiting.wait, c) && !waiting.done) Step(waiting);
                    return;
                }
                object w = c.routine.Current;
                if (w is IEnumerator e) w = StartCoroutine(c.owner, e);
                if (w is WaitForSeconds s) c.until = time + s.seconds;
                c.wait = w;
            }
            catch (Exception e) { c.done = true; Report(e); }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, owner)) c.done = true;
        }

        /// <summary>phase 0: after Update; 1: end of frame.</summary>
        static void Resume(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner.Alive || !c.owner.go.Running) { c.done = true; continue; }
                object w = c.wait;
                bool ready;
                if (w is WaitForEndOfFrame) ready = phase == 1;
                else if (phase != 0) ready = false;
                else if (w is WaitForSeconds) ready = c.frame < frameCount && time >= c.until;
                else ready = c.frame < frameCount;
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                while (inv.due <= time && invokes.Contains(inv))
                {
                    if (!inv.owner.Alive) { invokes.Remove(inv); break; }
                    if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                    if (!Call(inv.owner, inv.method))
                        Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                }
            }
        }

        // ---- destruction ----
        internal static void DestroyLater(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        static void RunDestroys()
        {
            var due = pendingDestroy.FindAll(p => p.Value <= time);
            pendingDestroy.RemoveAll(p => p.Value <= time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            var list = new List<Component>();
            GameObject g = obj as GameObject;
            if (g != null) Collect(g.transform, list);
            else if (obj is Component one) list.Add(one);
            else { obj.destroyed = true; return; }
            foreach (Component c in list)
                if (c is Behaviour b && b.live && !c.destroyed)
                {
                    b.live = false;
                    if (c is MonoBehaviour m) Call(m, "OnDisable");
                    b.Running(false);
                }
            foreach (Component c in list)
                if (c is MonoBehaviour m && m.awoken && !c.destroyed) Call(m, "OnDestroy");
            foreach (Component c in list)
            {
                c.destroyed = true;
                c.go.components.RemoveAll(x => ReferenceEquals(x, c) && !(c is Transform));
                if (c is MonoBehaviour m)
                {
                    StopCoroutines(m);
                    invokes.RemoveAll(i => ReferenceEquals(i.owner, m));
                    startQueue.RemoveAll(x => ReferenceEquals(x, m));
                }
                if (c is Transform t) t.gameObject.destroyed = true;
            }
            if (g != null) g.transform.SetParentRaw(null);
            objects.RemoveAll(x => x.destroyed);
            behaviours.RemoveAll(x => x.destroyed);
            sorted = null;
        }

        // ---- scenes ----
        internal static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            UnloadScene();
            building = true;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { building = false; }
            loadedLevel = name;
            var held = new List<Component>();
            foreach (GameObject g in objects.ToArray())
                if (g.InScene) foreach (Component c in g.components) if (!(c is MonoBehaviour)) held.Add(c);
            foreach (MonoBehaviour m in Sorted()) if (m.go.InScene) held.Add(m);
            foreach (Component c in held) RefreshOne(c);
        }

        internal static void UnloadScene()
        {
            foreach (MonoBehaviour m in Sorted())
                if (m.live && m.go.InScene) { m.live = false; Call(m, "OnDisable"); }
            foreach (GameObject g in objects.ToArray())
                if (g.InScene && g.transform.parent == null) DestroyNow(g);
        }

        // ---- the frame ----
        static void Each(string message)
        {
            foreach (MonoBehaviour m in Sorted())
                if (m.live && m.started && !m.destroyed) Call(m, message);
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                Array.Sort(batch, Compare);
                foreach (MonoBehaviour m in batch)
                    if (m.live && !m.started && !m.destroyed) { m.started = true; Call(m, "Start"); }
            }
        }

        internal static void Frame()
        {
            frameCount++;
            frameDelta = Engine.FrameTime * timeScale;
            time += frameDelta;
            RunStarts();
            fixedAccumulator += frameDelta;
            // Fixed steps are not capped here, so one long frame runs as many FixedUpdate and
            // physics steps as fit; Unity limits this with Time.maximumDeltaTime.
            while (fixedDelta > 0 && fixedAccumulator >= fixedDelta - 1e-6)
            {
                fixedAccumulator -= fixedDelta;
                inFixed = true;
                try
                {
                    Each("FixedUpdate");
                    Physics.Step(fixedDelta);
                }
                finally { inFixed = false; }
            }
            RunStarts();
            Each("Update");
            Resume(0);
            RunInvokes();
            Each("LateUpdate");
            GUI.BeginPass();
            // OnGUI is called once a frame here; Unity calls it several times a frame, once for
            // each GUI event such as Layout and Repaint.
            Each("OnGUI");
            GUI.EndPass();
            Resume(1);
            RunDestroys();
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (!op.allowSceneActivation) continue;
                loads.Remove(op);
                LoadScene(op.scene);
            }
            Input.EndFrame();
        }

        internal static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour m in Sorted())
                if (m.live && !m.destroyed) Call(m, "OnApplicationPause", paused, true);
        }

        internal static void Reset()
        {
            UnloadScene();
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); sorted = null; orders.Clear(); startQueue.Clear();
            coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); scenes.Clear(); loads.Clear();
            loadedLevel = ""; building = false;
            Application.targetFrameRate = -1; Screen.sleepTimeout = SleepTimeout.SystemSetting;
            time = fixedAccumulator = 0; frameDelta = 0; timeScale = 1f; fixedDelta = 0.02f; frameCount = 0;
        }
    }
}
