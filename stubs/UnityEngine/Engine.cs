// Stand-in for the Unity engine: the frame loop and host API (Engine), messages by reflection, scenes,
// Invoke timers, coroutines, Time, Input, Screen, Application, QualitySettings, Debug, SceneManager.
//
// Hooks for other stand-ins of this assembly (internal):
//   Engine.TweenStep  event Action<float, float>: raised once a frame in the tween slot (after LateUpdate)
//                     with (deltaTime, unscaledDeltaTime); DOTween advances its tweens there.
//   Engine.ResetHook  event Action: raised by Engine.Reset so a stand-in can drop its own state.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static System.Action<string> LogSink = System.Console.WriteLine;
        internal static event System.Action<float, float> TweenStep;
        internal static event System.Action ResetHook;
        public static bool QuitRequested { get; internal set; }

        internal class Invocation { public MonoBehaviour owner; public string method; public double at; public bool cancelled; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> active = new List<MonoBehaviour>();   // enabled behaviours of live objects
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Animator anim, string method, double at)> animEvents = new List<(Animator, string, double)>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static readonly Dictionary<(System.Type, string, int), MethodInfo> methods = new Dictionary<(System.Type, string, int), MethodInfo>();
        internal static string pendingScene, sceneName = "";
        internal static int sceneIndex = -1, frameCount;
        internal static double time, unscaledTime;
        internal static float timeScale = 1f, deltaTime, unscaledDeltaTime;

        public static void RegisterScene(string name, System.Action build)
        {
            if (!scenes.ContainsKey(name)) sceneNames.Add(name);
            scenes[name] = build;
        }

        public static GameObject CreatePrefab(string name) => new GameObject(name) { prefab = true };

        public static IEnumerable<GameObject> Roots => objects.FindAll(g => !g.destroyed && g.tr.par == null && !g.prefab);

        public static void SendApplicationPause(bool paused) => Broadcast("OnApplicationPause", new object[] { paused }, false);
        public static void SendApplicationFocus(bool focus) => Broadcast("OnApplicationFocus", new object[] { focus }, false);

        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly FrameTime, scaled by timeScale, so time follows the frame
            // count instead of the measured real frame time that Unity uses.
            deltaTime = FrameTime * timeScale;
            unscaledDeltaTime = FrameTime;
            time += deltaTime;
            unscaledTime += FrameTime;
            Input.Roll();
            active.RemoveAll(mb => { if (mb.on) return false; mb.listed = false; return true; });
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in list)
                    if (mb.on && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start", null); }
            }
            // Physics advances once a frame by the scaled frame time, and no FixedUpdate message
            // is ever broadcast, unlike Unity, which steps physics and sends FixedUpdate on its
            // own fixed timestep.
            Physics.Step(deltaTime);
            Broadcast("Update", null, true);
            RunTimers();
            RunCoroutines(false);
            Broadcast("LateUpdate", null, true);
            TweenStep?.Invoke(deltaTime, unscaledDeltaTime);
            var events = animEvents.FindAll(e => e.at <= time);
            animEvents.RemoveAll(e => e.at <= time);
            foreach (var e in events) if (e.anim && e.anim.go.Live) SendMessage(e.anim.go, e.method);
            // Coroutines waiting on WaitForEndOfFrame resume here, before OnGUI, whereas Unity
            // resumes them after all cameras and the GUI have rendered.
            RunCoroutines(true);
            Broadcast("OnGUI", null, true);
            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (pendingScene != null) LoadPending();
            objects.RemoveAll(g => g.destroyed);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.comps) { c.Removed(); c.destroyed = true; if (c is MonoBehaviour mb) mb.on = false; }
                g.destroyed = true;
            }
            objects.Clear(); active.Clear(); pendingStart.Clear(); destroyQueue.Clear();
            invokes.Clear(); coroutines.Clear(); animEvents.Clear(); scenes.Clear(); sceneNames.Clear();
            pendingScene = null; sceneName = ""; sceneIndex = -1; frameCount = 0; executionOrder.Clear();
            time = unscaledTime = 0; timeScale = 1f; deltaTime = unscaledDeltaTime = 0f;
            QuitRequested = false;
            Input.Clear();
            Screen.SetResolution(1280, 720, true);
            Physics.Clear();
            ResetHook?.Invoke();
        }

        // ---- lifecycle
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (!mb.awoken && go.Live) { mb.awoken = true; Send(mb, "Awake", null); }
                    SyncEnabled(mb);
                }
            foreach (Transform k in go.tr.kids.ToArray()) Refresh(k.go);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake", null);
            SyncEnabled(mb);
        }

        internal static void SyncEnabled(MonoBehaviour mb)
        {
            bool live = mb.go.Live, want = mb.awoken && mb.en && live && !mb.destroyed;
            if (want == mb.on) return;
            mb.on = want;
            if (want)
            {
                if (!mb.listed) { mb.listed = true; active.Add(mb); }
                if (!mb.started) pendingStart.Add(mb);
                Send(mb, "OnEnable", null);
            }
            else
            {
                if (!live) foreach (Coroutine c in coroutines) if (c.owner == mb) c.done = true;
                Send(mb, "OnDisable", null);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                Component[] all = go.GetComponentsInChildren<Component>(true);
                foreach (Component c in all) if (c is MonoBehaviour mb && mb.on) { mb.on = false; Send(mb, "OnDisable", null); }
                foreach (Component c in all) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy", null);
                foreach (Component c in all) { Kill(c); c.go.destroyed = true; }
                go.tr.par?.kids.Remove(go.tr);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.on) { mb.on = false; Send(mb, "OnDisable", null); }
                    if (mb.awoken) Send(mb, "OnDestroy", null);
                }
                Kill(c);
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.on = false;
                foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
                foreach (Invocation i in invokes) if (i.owner == mb) i.cancelled = true;
                invokes.RemoveAll(i => i.cancelled);
            }
            c.Removed();
            c.destroyed = true;
        }

        // ---- scenes
        internal static void LoadScene(string name) => pendingScene = name;

        static void LoadPending()
        {
            string name = pendingScene;
            bool first = sceneName == "";    // the scene the player starts with gets no OnLevelWasLoaded
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.tr.par == null && !g.prefab && !g.persistent) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            sceneName = name;
            sceneIndex = sceneNames.IndexOf(name);
            if (scenes.TryGetValue(name, out System.Action build)) build();
            else Debug.Log("Scene '" + name + "' is not registered: loaded empty.");
            if (!first) Broadcast("OnLevelWasLoaded", new object[] { sceneIndex }, false);
        }

        // ---- messages
        internal static MethodInfo FindMethod(System.Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (System.Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argc) { m = mi; break; }
            return methods[key] = m;
        }

        // Calls the message on one behaviour: the overload taking args if any, else the one without.
        internal static void Send(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo m = (args != null ? FindMethod(mb.GetType(), name, args.Length) : null) ?? FindMethod(mb.GetType(), name, 0);
            if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(target, args) is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        // host: the project's script execution order (lower first, default 0; same order: as enabled)
        static readonly Dictionary<System.Type, int> executionOrder = new Dictionary<System.Type, int>();
        public static void SetExecutionOrder(System.Type type, int order) => executionOrder[type] = order;

        static void Broadcast(string name, object[] args, bool startedOnly)
        {
            IEnumerable<MonoBehaviour> list = active.ToArray();
            if (executionOrder.Count > 0)
                list = System.Linq.Enumerable.OrderBy(list, mb => executionOrder.TryGetValue(mb.GetType(), out int o) ? o : 0);
            foreach (MonoBehaviour mb in list)
                if (mb.on && (mb.started || !startedOnly) && !mb.doomed && mb.go.Live) Send(mb, name, args);
        }

        // SendMessage-like: every MonoBehaviour on the GameObject that has the method.
        internal static void SendMessage(GameObject go, string name, params object[] args)
        {
            // A name that no behaviour on the object defines is skipped without a message, unlike
            // Unity's SendMessage, which by default logs an error when nothing receives it.
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, name, args.Length == 0 ? null : args);
        }

        // ---- Invoke, coroutines
        static void RunTimers()
        {
            foreach (Invocation inv in invokes.FindAll(i => time >= i.at - 1e-6))
            {
                if (inv.cancelled) continue;
                inv.cancelled = true;
                invokes.Remove(inv);
                if (!inv.owner) continue;
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.owner, m, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new System.NullReferenceException("routine is null");
            if (!mb.go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (System.Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
                object y = e.Current;
                if (y is IEnumerator inner && !(y is CustomYieldInstruction)) { c.stack.Push(inner); continue; }
                c.wait = y;
                c.frame = frameCount;
                if (y is WaitForSeconds w) c.until = time + w.seconds;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.go.Live) { c.done = true; continue; }
                if (endOfFrame ? c.wait is WaitForEndOfFrame : Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame || c.frame >= frameCount) return false;
            if (w is WaitForSeconds) return time >= c.until - 1e-6;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal int frame;
        internal double until;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float unscaledTime => (float)Engine.unscaledTime;
        /// <summary>
        /// Advances by the fixed frame time exactly like unscaledTime, while Unity reads the real
        /// clock here.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;
        public static float deltaTime => Engine.deltaTime;
        public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = System.Math.Max(0f, value); }
    }

    public enum TouchPhase { Began }
    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static int touchesQueued;
        static Touch[] touches = new Touch[0];

        // Host: the key is down on the next frame and up on the frame after.
        public static void PressKey(KeyCode key) => queued.Add(key);
        // Host: one touch, phase Began for one frame.
        public static void Touch() => touchesQueued++;

        internal static void Roll()
        {
            up = down; down = queued; queued = new HashSet<KeyCode>();
            touches = new Touch[touchesQueued];
            for (int i = 0; i < touches.Length; i++)
                touches[i] = new Touch { phase = TouchPhase.Began };
            touchesQueued = 0;
        }
        internal static void Clear() { queued.Clear(); down.Clear(); up.Clear(); touchesQueued = 0; touches = new Touch[0]; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
    public enum ScreenOrientation { } // the type of a TG_GameManager field; no value is used

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        /// <summary>
        /// The fullscreen flag is ignored and only the stored size changes, unlike Unity, which
        /// also switches the window mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Settable and defaulting to the system temp folder, unlike Unity, where this path is
        /// read-only and chosen by the engine.
        /// </summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.GetTempPath().TrimEnd('/', '\\');
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only logs the URL, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        /// <summary>
        /// Only sets Engine.QuitRequested so the host can end its loop, while Unity shuts the
        /// player down.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.LogSink?.Invoke(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(System.Exception exception) => Log("Exception: " + exception);
    }

    public enum KeyCode { Escape = 27, Z = 122, Home = 278, F11 = 292 } // the keys the game reads
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}

namespace UnityEngine.SocialPlatforms
{
    // A namespace needs a type to exist in the assembly: TimeScope holds the one TG_GoogleAnalyticManager imports.
    public enum TimeScope { }
}
