// Stand-in for the Unity engine's player loop. Engine is the one host-facing class: the host and the tests
// call Engine.Step/Run to play frames; time moves by a fixed step a frame, so runs repeat exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 0.05f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
        private static string _pendingLevel;

        internal static bool LoadingAsset;

        // Lays the root objects of a scene that Application.LoadLevel opens; the host sets it.
        public static Action<string> SceneBuilder;

        // The scenes of the build, in order: their index is what OnLevelWasLoaded receives.
        public static readonly List<string> Levels = new List<string>();

        // Raised for every exception that a script throws; the frame goes on, as in Unity.
        public static event Action<Exception> ScriptException;

        public static void Step()
        {
            Time.Advance(FrameStep);
            foreach (var b in Live())
            {
                if (!b.Started && b.isActiveAndEnabled)
                {
                    b.Started = true;
                    Messages.Send(b, "Start", null);
                }
            }
            // FixedUpdate and one physics step run exactly once a frame on the fixed frame step,
            // and Time.fixedDeltaTime is not read; Unity runs them zero or more times a frame to
            // keep pace with fixedDeltaTime.
            Broadcast("FixedUpdate");
            Physics.Simulate(FrameStep * Time.timeScale);
            Broadcast("Update");
            foreach (var m in Live().OfType<MonoBehaviour>())
            {
                foreach (var c in m.Coroutines.ToList())
                {
                    if (c.Ready())
                    {
                        c.Step();
                    }
                }
            }
            Broadcast("LateUpdate");
            // OnGUI is called once a frame with no event; Unity calls it once for each GUI event,
            // often several times a frame.
            Broadcast("OnGUI");
            foreach (var m in Live().OfType<MonoBehaviour>())
            {
                foreach (var c in m.Coroutines.Where(c => c.WaitEndOfFrame).ToList())
                {
                    c.WaitEndOfFrame = false;
                    c.Step();
                }
            }
            EndOfFrame();
        }

        // Plays frames until the given game time has passed.
        public static void Run(float seconds)
        {
            var frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            for (var i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // Drops every object and timer: a fresh engine for a new run or test.
        public static void Reset()
        {
            foreach (var go in _objects.ToList())
            {
                if (go && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            _objects.Clear();
            _behaviours.Clear();
            _destroyQueue.Clear();
            _pendingLevel = null;
            SceneBuilder = null;
            Time.Reset();
            Random.InitState(1);
            Physics.Reset();
            Application.loadedLevelName = null;
            Application.HasQuit = false;
        }

        public static void LoadLevel(string name) => _pendingLevel = name;

        // Lays the first scene at start-up: no OnLevelWasLoaded, as in Unity.
        public static void StartScene(string name)
        {
            Application.loadedLevelName = name;
            SceneBuilder?.Invoke(name);
        }

        private static void EndOfFrame()
        {
            var now = Time.time;
            foreach (var pair in _destroyQueue.Where(p => p.Value <= now).ToList())
            {
                _destroyQueue.Remove(pair);
                DestroyNow(pair.Key);
            }
            PlayerPrefs.Flush();
            Input.EndFrame();
            if (_pendingLevel != null)
            {
                OpenLevel();
            }
        }

        private static void OpenLevel()
        {
            var level = _pendingLevel;
            _pendingLevel = null;
            foreach (var go in _objects.Where(g => g.transform.parent == null && !g.KeepOnLoad).ToList())
            {
                DestroyNow(go);
            }
            Application.loadedLevelName = level;
            SceneBuilder?.Invoke(level);
            var index = Levels.IndexOf(level);
            foreach (var b in Live().OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled))
            {
                Messages.Send(b, "OnLevelWasLoaded", index);
            }
        }

        private static List<Behaviour> Live()
        {
            _behaviours.RemoveAll(b => b.Destroyed);
            return _behaviours.ToList();
        }

        private static void Broadcast(string message)
        {
            foreach (var b in Live())
            {
                if (b.Started && !b.Destroyed && b.isActiveAndEnabled)
                {
                    Messages.Send(b, message, null);
                }
            }
        }

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static void Track(Behaviour b)
        {
            if (!_behaviours.Contains(b))
            {
                _behaviours.Add(b);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects() => _objects.Where(g => !g.Destroyed).ToList();

        // Marks a detached tree as a prefab asset (out of the scene) or brings it into the scene.
        internal static void SetAsset(GameObject go, bool asset)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                var g = t.gameObject;
                if (g.IsAsset == asset)
                {
                    continue;
                }
                g.IsAsset = asset;
                if (asset)
                {
                    _objects.Remove(g);
                }
                else
                {
                    _objects.Add(g);
                }
            }
        }

        internal static HashSet<Behaviour> ActiveBehaviours(GameObject go) =>
            new HashSet<Behaviour>(go.GetComponentsInChildren<Behaviour>(true).Where(b => b.enabled && b.gameObject.activeInHierarchy));

        // After a change of activity or parent: Awake what now runs for the first time, then OnDisable/OnEnable.
        internal static void Reactivate(GameObject go, HashSet<Behaviour> before)
        {
            var after = ActiveBehaviours(go);
            foreach (var b in before.Except(after))
            {
                b.Disabled();
            }
            foreach (var b in go.GetComponentsInChildren<Behaviour>(true).Where(b => b.gameObject.activeInHierarchy))
            {
                b.Awaken();
            }
            foreach (var b in after.Except(before).Where(b => b.enabled && b.gameObject.activeInHierarchy && !b.Destroyed))
            {
                b.Enabled();
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj)
            {
                _destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                var all = go.GetComponentsInChildren<Component>(true);
                foreach (var b in all.OfType<Behaviour>().Where(b => b.isActiveAndEnabled).ToList())
                {
                    b.Disabled();
                }
                foreach (var b in all.OfType<Behaviour>().Where(b => b.Awoken).ToList())
                {
                    Messages.Send(b, "OnDestroy", null);
                }
                foreach (var t in go.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.Destroyed = true;
                    _objects.Remove(t.gameObject);
                }
                foreach (var c in all)
                {
                    (c as MonoBehaviour)?.StopAllCoroutines();
                    c.Destroyed = true;
                }
                go.transform.parent?.Children.Remove(go.transform);
                return;
            }
            if (obj is Component comp && !(obj is Transform))
            {
                if (comp is Behaviour b)
                {
                    if (b.isActiveAndEnabled)
                    {
                        b.Disabled();
                    }
                    if (b.Awoken)
                    {
                        Messages.Send(b, "OnDestroy", null);
                    }
                }
                (comp as MonoBehaviour)?.StopAllCoroutines();
                comp.Destroyed = true;
                comp.gameObject.Components.Remove(comp);
                return;
            }
            obj.Destroyed = true;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null)
            {
                e = t.InnerException;
            }
            Debug.LogException(e);
            ScriptException?.Invoke(e);
        }
    }

    // Calls a script's message methods (Awake, Update, OnClick, ...) by name, whatever their access.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (_cache.TryGetValue((type, name), out var found))
            {
                return found;
            }
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderByDescending(m => m.GetParameters().Length)
                    .FirstOrDefault();
                if (found != null)
                {
                    break;
                }
            }
            _cache[(type, name)] = found;
            return found;
        }

        internal static object Call(Object target, string name, object value)
        {
            var m = Find(target.GetType(), name);
            if (m == null)
            {
                return null;
            }
            var ps = m.GetParameters();
            return m.Invoke(target, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
        }

        // True when the target has the method; an exception in it is reported and the caller goes on.
        internal static bool Send(Object target, string name, object value)
        {
            var m = Find(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            try
            {
                var result = Call(target, name, value);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private float _resumeTime;
        private int _yieldFrame;
        private Coroutine _waitFor;
        internal bool WaitEndOfFrame;
        internal bool Finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            if (routine != null)
            {
                _stack.Push(routine);
            }
            else
            {
                Finished = true;
            }
        }

        internal bool Ready() =>
            !Finished && !WaitEndOfFrame && Time.frameCount > _yieldFrame && Time.time >= _resumeTime &&
            (_waitFor == null || _waitFor.Finished);

        internal void Step()
        {
            _waitFor = null;
            while (!Finished)
            {
                if (_owner.Destroyed)
                {
                    Stop();
                    return;
                }
                var top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                _yieldFrame = Time.frameCount;
                _resumeTime = 0;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        _stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        _resumeTime = Time.time + wait.Seconds;
                        _yieldFrame = -1;
                        return;
                    case WaitForEndOfFrame _:
                        WaitEndOfFrame = true;
                        return;
                    case Coroutine other when !other.Finished:
                        _waitFor = other;
                        _yieldFrame = -1;
                        return;
                    case Coroutine _:
                        continue;
                    default:
                        return;
                }
            }
        }

        private void Stop()
        {
            Finished = true;
            _owner.Coroutines.Remove(this);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Equal to deltaTime with no smoothing; in Unity it is a smoothed average of recent frame
        /// times.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameStep;
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            // Grows by the fixed step rather than by wall-clock time, so it always equals
            // frameCount times the frame step; in Unity it follows real elapsed time.
            realtimeSinceStartup += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }
}
