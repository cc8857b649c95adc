// Stand-in for Unity's player loop (the engine is not rebuilt here): frames, fixed steps, coroutines, Time and Input; EngineLoop is the host's hook.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s of unscaled time here, unlike Unity, where frame length
        /// follows real time.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _routines = new List<Coroutine>();
        private static double _fixedTime;

        public static IReadOnlyList<GameObject> Objects
        {
            get { return _objects; }
        }

        // The project's Script Execution Order: lower runs first (Start, Update, FixedUpdate); 0 when not listed.
        public static Dictionary<Type, int> ExecutionOrder { get; } = new Dictionary<Type, int>();

        internal static int FrameCount { get; private set; }

        public static void Frame()
        {
            FrameCount++;
            Time.Advance(FrameTime);
            SceneManagement.SceneManager.RunPending();
            CallStarts();
            foreach (var b in Behaviours())
            {
                if (b.Started && Live(b))
                {
                    Messages.Send(b, "Update");
                }
            }
            // No LateUpdate message is sent in this loop, unlike Unity, which calls LateUpdate
            // after Update and coroutines each frame.
            StepRoutines(false);
            foreach (var a in Live<Animator>())
            {
                a.Tick(Time.deltaTime);
            }
            Tweens.Update();
            StepRoutines(true);
        }

        public static void FixedStep()
        {
            CallStarts();
            var frameDelta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            foreach (var b in Behaviours())
            {
                if (b.Started && Live(b))
                {
                    Messages.Send(b, "FixedUpdate");
                }
            }
            foreach (var body in Live<Rigidbody2D>())
            {
                body.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;
            _fixedTime += Time.fixedDeltaTime;
        }

        public static void Run(float seconds)
        {
            var end = Time.UnscaledClock + seconds + 1e-6;
            while (Time.UnscaledClock + FrameTime <= end)
            {
                while (Time.timeScale > 0 && _fixedTime + Time.fixedDeltaTime <= Time.Clock + FrameTime * Time.timeScale + 1e-6)
                {
                    FixedStep();
                }
                Frame();
            }
        }

        public static void Reset()
        {
            foreach (var go in _objects.Where(o => o.transform.parent == null).ToArray())
            {
                Object.Destroy(go);
            }
            _objects.Clear();
            _routines.Clear();
            Tweens.Clear();
            Time.Reset();
            Input.SetTouch(null);
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
            FrameCount = 0;
            _fixedTime = 0;
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            _objects.Remove(go);
        }

        private static bool Live(Behaviour b)
        {
            return !b.Destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live<MonoBehaviour>().OrderBy(b => ExecutionOrder.TryGetValue(b.GetType(), out var order) ? order : 0);
        }

        private static List<T> Live<T>() where T : Component
        {
            return _objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<T>()).ToList();
        }

        private static void CallStarts()
        {
            foreach (var b in Behaviours())
            {
                if (!b.Started && b.Awoken && Live(b))
                {
                    b.Started = true;
                    Messages.Send(b, "Start");
                }
            }
        }

        internal static Coroutine StartRoutine(IEnumerator routine, MonoBehaviour owner)
        {
            var co = new Coroutine(routine, owner);
            _routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            if (owner == null)
            {
                return;
            }
            foreach (var co in _routines.Where(c => c.Owner == owner).ToArray())
            {
                co.Done = true;
                _routines.Remove(co);
            }
        }

        private static void StepRoutines(bool endOfFrame)
        {
            foreach (var co in _routines.ToArray())
            {
                if (!co.Done && co.AtEndOfFrame == endOfFrame && (endOfFrame || co.YieldFrame < FrameCount) && (co.Wait == null || co.Wait()))
                {
                    Step(co);
                }
            }
        }

        private static void Step(Coroutine co)
        {
            co.Wait = null;
            co.AtEndOfFrame = false;
            co.YieldFrame = FrameCount;
            bool more;
            try
            {
                more = co.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co.Done)
            {
                co.Done = true;
                _routines.Remove(co);
                return;
            }
            switch (co.Routine.Current)
            {
                case WaitForSeconds w:
                    var until = Time.Clock + w.Seconds;
                    co.Wait = () => Time.Clock >= until;
                    break;
                case WaitForEndOfFrame _:
                    co.AtEndOfFrame = true;
                    break;
                case Coroutine other:
                    co.Wait = () => other.Done;
                    break;
                case AsyncOperation op:
                    co.Wait = () => op.isDone;
                    break;
                case IEnumerator nested:
                    var child = StartRoutine(nested, co.Owner);
                    co.Wait = () => child.Done;
                    break;
            }
        }
    }

    public static class Time
    {
        internal static double Clock;
        internal static double UnscaledClock;

        public static float time
        {
            get { return (float)Clock; }
        }

        public static float unscaledTime
        {
            get { return (float)UnscaledClock; }
        }

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float timeScale { get; set; } = 1;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float unscaled)
        {
            unscaledDeltaTime = unscaled;
            UnscaledClock += unscaled;
            deltaTime = unscaled * timeScale;
            Clock += deltaTime;
        }

        internal static void Reset()
        {
            Clock = UnscaledClock = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
    }

    public static class Input
    {
        private static Vector2? _touch;

        public static bool anyKey
        {
            get { return _touch.HasValue; }
        }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch[] touches
        {
            // At most one touch exists here, set by SetTouch, where Unity reports every finger;
            // anyKey is true only while that touch is set.
            get { return _touch.HasValue ? new[] { new Touch { position = _touch.Value } } : new Touch[0]; }
        }

        public static void SetTouch(Vector2? position)
        {
            _touch = position;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator Routine;
        internal readonly MonoBehaviour Owner;
        internal Func<bool> Wait;
        internal bool AtEndOfFrame;
        internal int YieldFrame;
        internal bool Done;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            Routine = routine;
            Owner = owner;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action Work;
        internal int RequestFrame;

        public bool allowSceneActivation { get; set; } = true;

        public bool isDone { get; internal set; }
    }
}
