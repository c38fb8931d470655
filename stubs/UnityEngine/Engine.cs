// Stand-in for Unity's player loop, Time, coroutines and SceneManager. Engine.Run(seconds), which
// Unity lacks, drives the frames; every wait runs on that clock, never on the wall clock. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Engine.Run turns seconds into a count of 0.02-second frames. Each frame loads a pending
    /// scene, calls Start on newly enabled behaviours and sends Update. It then fires due timers
    /// (coroutine steps and UniTask delays), steps LeanTween, runs work posted to the loop's
    /// synchronization context and calls Start once more. All of it shares one object list and one
    /// clock, now, which Time reads.
    /// </summary>
    public static class Engine
    {
        public const float Frame = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(double at, Action action)> timers = new List<(double, Action)>();
        private static readonly List<Action> posted = new List<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static long frames;
        internal static double now;

        /// <summary>The loop's own context: work posted by async void methods comes back on the loop.</summary>
        public static readonly SynchronizationContext Context = new LoopContext();

        /// <summary>A prefab: an object outside the scene that only Instantiate copies.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, true);

        public static void Run(float seconds)
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            for (var n = Math.Max(1, (int)Math.Round(seconds / Frame)); n > 0; n--) Step();
        }

        private static void Step()
        {
            now = ++frames * (double)Frame;
            SceneManager.Complete();
            StartPass();
            foreach (var mb in Behaviours())
                if (mb && mb.isActiveAndEnabled && mb.started) Send(mb, "Update");
            Input.buttonDown = null;
            var due = timers.Where(t => t.at <= now + 1e-6).ToList();
            timers.RemoveAll(t => t.at <= now + 1e-6);
            foreach (var t in due) Try(t.action);
            LeanTween.Step(Frame);
            Action[] work;
            lock (posted) { work = posted.ToArray(); posted.Clear(); }
            foreach (var w in work) Try(w);
            // What this frame turned on has had Start before the next frame's input.
            StartPass();
        }

        private static void StartPass()
        {
            foreach (var mb in Behaviours())
                if (mb && mb.isActiveAndEnabled && !mb.started) { mb.started = true; Send(mb, "Start"); }
        }

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>();

        internal static void After(float seconds, Action action) => timers.Add((now + Math.Max(seconds, 0.001), action));

        /// <summary>Runs Awake on the behaviours of an active object and its children that have not had it.</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            foreach (var child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        /// <summary>Messages are found by exact name on the class or the nearest base class that declares one.</summary>
        private static void Send(MonoBehaviour mb, string message)
        {
            var key = (mb.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[key] = method;
            }
            if (method != null) Try(() => method.Invoke(mb, null));
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner || !owner.gameObject.activeInHierarchy) return;
            var more = false;
            Try(() => more = routine.MoveNext());
            if (more) After(routine.Current is WaitForSeconds w ? w.seconds : 0, () => Step(owner, routine));
        }

        /// <summary>An exception is logged and the loop goes on, as in Unity.</summary>
        internal static void Try(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException { InnerException: not null } t) e = t.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }

        private sealed class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { lock (posted) posted.Add(() => d(state)); }
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        /// <summary>
        /// deltaTime is fixed at 0.02 in this stub, unlike Unity, where it is the measured duration
        /// of the previous frame.
        /// </summary>
        public static float deltaTime => Engine.Frame;
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object other) => other is Scene s && s == this;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        private static Scene active;
        private static string pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Completes at the next frame.</summary>
        public static void LoadScene(string sceneName) { pending = sceneName; }

        internal static void Complete()
        {
            if (pending == null) return;
            active = new Scene { handle = active.handle + 1, name = pending };
            pending = null;
            foreach (var go in Engine.objects.ToArray())
                if (go.transform.parent == null && !go.kept) Object.Destroy(go);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
