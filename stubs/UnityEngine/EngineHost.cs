// Stand-in for the Unity engine's player loop: the life cycle of behaviours, coroutines, Invoke, deferred
// destruction and scene loading. The host program registers the scenes and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class EngineHost {
        public const float FrameTime = 1f / 30f;
        public static bool buildingAssets;
        public static bool quitRequested;
        public static int exceptionCount;

        internal static List<GameObject> liveObjects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> running = new List<Coroutine>();
        internal static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        static List<GameObject> building;
        static int suspended;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Invocation {
            public MonoBehaviour target; public string method; public float time; public float repeat;
            public Invocation(MonoBehaviour target, string method, float time, float repeat) {
                this.target = target; this.method = method; this.time = time; this.repeat = repeat;
            }
        }

        // Forgets every object, scene and timer: the state of a freshly started engine.
        public static void Reset() {
            liveObjects.Clear(); destroyQueue.Clear(); delayedDestroys.Clear(); invokes.Clear(); running.Clear();
            sceneBuilders.Clear(); asyncLoads.Clear(); activeScene = ""; pendingScene = null; building = null;
            suspended = 0; quitRequested = false; exceptionCount = 0; buildingAssets = false;
            DG.Tweening.DOTween.KillAll();
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
        }

        // What the engine does when the application quits: every object is disabled and destroyed.
        public static void Shutdown() {
            // This stub sends no OnApplicationQuit. Unity sends it to every behaviour before
            // disabling and destroying them on quit.
            foreach (GameObject go in liveObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
        }

        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
        public static string ActiveScene => activeScene;

        // Makes prefabs and assets: objects created inside are outside any scene.
        public static T Asset<T>(Func<T> create) {
            bool was = buildingAssets;
            buildingAssets = true;
            try { return create(); } finally { buildingAssets = was; }
        }

        public static void LoadScene(string name) {
            if (!sceneBuilders.TryGetValue(name, out Action build)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in liveObjects.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList())
                DestroyNow(go);
            invokes.RemoveAll(i => i.target.destroyed);
            activeScene = name;
            building = new List<GameObject>();
            try { build(); } finally {
                List<GameObject> created = building;
                building = null;
                foreach (GameObject go in created)
                    if (!go.destroyed && go.activeInHierarchy)
                        foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Activate(mb);
            }
        }

        internal static void Register(GameObject go) {
            liveObjects.Add(go);
            building?.Add(go);
        }

        static bool Deferred(GameObject go) => go.isAsset || building != null || suspended > 0;

        internal static void ComponentAdded(Component c) {
            if (c is MonoBehaviour mb && !Deferred(c.gameObject) && c.gameObject.activeInHierarchy) Activate(mb);
        }

        internal static void Instantiated(GameObject root) {
            if (Deferred(root) || !root.activeInHierarchy) return;
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>()) Activate(mb);
        }

        internal static void Suspend(bool on) => suspended += on ? 1 : -1;

        internal static void ActivationChanged(GameObject go, bool before) {
            if (Deferred(go) || go.destroyed) return;
            bool after = go.activeInHierarchy;
            if (before == after) return;
            if (after) {
                foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) Activate(mb);
            } else {
                foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) {
                    Deactivate(mb);
                    foreach (Coroutine c in mb.coroutines) c.stopped = true;
                }
            }
        }

        internal static void EnabledChanged(Behaviour b) {
            if (!(b is MonoBehaviour mb) || Deferred(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Activate(mb); else Deactivate(mb);
        }

        static void Activate(MonoBehaviour mb) {
            if (mb.destroyed) return;
            if (!mb.awakeCalled) {
                mb.awakeCalled = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy) {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable", null);
            }
        }

        static void Deactivate(MonoBehaviour mb) {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable", null);
        }

        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            if (obj is GameObject go) {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                liveObjects.Remove(go);
                go.destroyed = true;
            } else if (obj is Component comp) {
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            } else {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c) {
            if (c is MonoBehaviour mb) {
                Deactivate(mb);
                foreach (Coroutine co in mb.coroutines) co.stopped = true;
                if (mb.awakeCalled) Call(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters) {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethod);
            return methods[key] = found;
        }

        // Calls a message method by reflection, as the engine does, with or without its one argument.
        internal static bool Call(MonoBehaviour mb, string name, object arg) {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            object[] args = new object[] { arg };
            if (m == null || (arg != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) {
                m = FindMethod(mb.GetType(), name, 0);
                args = null;
            }
            if (m == null) return false;
            try {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            } catch (TargetInvocationException e) {
                LogException(e.InnerException);
            }
            return true;
        }

        internal static void LogException(Exception e) {
            exceptionCount++;
            Debug.LogException(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            owner.coroutines.Add(c);
            running.Add(c);
            c.Advance();
            return c;
        }

        // One frame: time, Start, physics, Update, coroutines and Invoke, tweens, LateUpdate, end of frame.
        public static void Step() {
            Time.Advance(FrameTime);
            // Behaviours added while Start runs get their own Start in the same frame, before any Update.
            for (List<MonoBehaviour> pending; (pending = Behaviours().Where(b => !b.started && !b.destroyed && b.isActiveAndEnabled).ToList()).Count > 0; )
                foreach (MonoBehaviour mb in pending) {
                    if (mb.destroyed || !mb.isActiveAndEnabled || mb.started) continue;
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            // This loop never sends FixedUpdate and steps physics once per frame. Unity calls
            // FixedUpdate and physics on its own fixed timestep, which can run zero or several
            // times in a frame.
            Physics.Simulate();
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "Update", null);
            RunCoroutines(false);
            foreach (Invocation inv in invokes.Where(i => i.time <= Time.time).ToList()) {
                if (inv.repeat > 0) inv.time += inv.repeat; else invokes.Remove(inv);
                if (!inv.target.destroyed) Call(inv.target, inv.method, null);
            }
            DG.Tweening.DOTween.Update();
            foreach (MonoBehaviour mb in Behaviours().ToList())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null);
            RunCoroutines(true);
            foreach (var d in delayedDestroys.Where(d => d.Key <= Time.time).ToList()) {
                delayedDestroys.Remove(d);
                destroyQueue.Add(d.Value);
            }
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            foreach (AsyncOperation op in asyncLoads.ToList()) op.Tick();
            if (pendingScene != null) {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        public static void Run(float seconds) {
            for (int i = 0, n = Mathf.RoundToInt(seconds / FrameTime); i < n && !quitRequested; i++) Step();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            liveObjects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>());

        static void RunCoroutines(bool endOfFrame) {
            foreach (Coroutine c in running.ToList()) {
                if (c.stopped || c.done || c.owner.destroyed) { running.Remove(c); c.owner.coroutines.Remove(c); continue; }
                if (c.atEndOfFrame == endOfFrame && c.Ready()) c.Advance();
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool stopped, done, atEndOfFrame;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        Func<bool> ready;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner; this.routine = routine;
            stack.Push(routine);
        }

        internal bool Ready() => ready == null || ready();

        internal void Advance() {
            atEndOfFrame = false;
            ready = null;
            while (!stopped) {
                if (stack.Count == 0) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); } catch (Exception e) { EngineHost.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                int frame = Time.frameCount;
                if (y is WaitForSeconds w) { float until = Time.time + w.seconds; ready = () => Time.time >= until - 1e-4f; }
                else if (y is WaitForSecondsRealtime wr) { float until = Time.realtimeSinceStartup + wr.seconds; ready = () => Time.realtimeSinceStartup >= until - 1e-4f; }
                else if (y is WaitForEndOfFrame) atEndOfFrame = true;
                else if (y is Coroutine c) ready = () => c.done || c.stopped;
                else if (y is AsyncOperation op) ready = () => op.isDone;
                else if (y is IEnumerator nested) { stack.Push(nested); continue; }
                else ready = () => Time.frameCount > frame;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction {
        internal string sceneName;
        float loaded;
        public bool isDone { get; internal set; }
        // The scene loads in the background, so it moves on while the game polls it as well as each frame.
        public float progress {
            // Reading progress in Unity changes nothing. Here, each read adds 0.01 while below
            // 0.9, so ten reads in one frame move it by 0.1, as much as a Tick.
            get { if (!isDone && loaded < 0.9f) loaded = Mathf.Min(0.9f, loaded + 0.01f); return loaded; }
            internal set { loaded = value; }
        }
        public bool allowSceneActivation { get; set; } = true;

        // Loading takes a few frames; activation waits at 0.9 while it is not allowed.
        internal void Tick() {
            if (loaded < 0.9f) { loaded = Mathf.Min(0.9f, loaded + 0.1f); return; }
            if (!allowSceneActivation) return;
            EngineHost.asyncLoads.Remove(this);
            EngineHost.LoadScene(sceneName);
            progress = 1;
            isDone = true;
        }
    }
}
