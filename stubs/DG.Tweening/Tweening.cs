// Stand-in for DG.Tweening (DOTween is not rebuilt here): tweens and sequences that interpolate as the engine loop ticks.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal TweenCallback Completed;
        internal bool IndependentUpdate;
        internal bool Paused;
        internal bool Active = true;
        internal bool Complete;
        internal float Elapsed;

        internal abstract float Duration { get; }

        /// <summary>
        /// There is no Play here, so a paused tween stays paused until killed, unlike DOTween.
        /// </summary>
        public void Pause()
        {
            Paused = true;
        }

        public void Kill()
        {
            Active = false;
            Tweens.Remove(this);
        }

        public YieldInstruction WaitForCompletion()
        {
            return EngineLoop.StartRoutine(WaitFor(), null);
        }

        private IEnumerator WaitFor()
        {
            while (Active && !Complete)
            {
                yield return null;
            }
        }

        internal abstract void Apply(float progress);

        internal void Finish()
        {
            Complete = true;
            Completed?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        private readonly UnityEngine.Object _target;
        private readonly float _duration;
        private readonly Func<Action<float>> _start;
        private Action<float> _apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> start)
        {
            _target = target;
            _duration = duration;
            _start = start;
            Tweens.Add(this);
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        internal override void Apply(float progress)
        {
            if (!_target)
            {
                Kill();
                return;
            }
            _apply = _apply ?? _start();
            _apply(progress * (2 - progress));
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float Start, Tween Tween)> _items = new List<(float, Tween)>();
        private float _duration;

        internal Sequence()
        {
            Tweens.Add(this);
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        public Sequence Append(Tween t)
        {
            Tweens.Remove(t);
            _items.Add((_duration, t));
            _duration += t.Duration;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            _duration += interval;
            return this;
        }

        internal override void Apply(float progress)
        {
            var time = progress * _duration;
            foreach (var (start, tween) in _items)
            {
                if (!tween.Active || tween.Complete || time < start)
                {
                    continue;
                }
                var local = progress >= 1 || tween.Duration <= 0 ? 1 : Math.Min(1, (time - start) / tween.Duration);
                tween.Apply(local);
                if (local >= 1 && tween.Active)
                {
                    tween.Finish();
                }
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.IndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.Completed = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return target.DOLocalRotateQuaternion(Quaternion.Euler(endValue), duration);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localRotation;
                return t => target.localRotation = Quaternion.Slerp(from, endValue, t);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localScale;
                return t => target.localScale = Vector3.Lerp(from, endValue, t);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.position.y;
                return t => target.position = new Vector3(target.position.x, from + (endValue - from) * t, target.position.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localPosition.y;
                return t => target.localPosition = new Vector3(target.localPosition.x, from + (endValue - from) * t, target.localPosition.z);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localPosition.x;
                return t => target.localPosition = new Vector3(from + (endValue - from) * t, target.localPosition.y, target.localPosition.z);
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.color;
                return t => target.color = Color.Lerp(from, endValue, t);
            });
        }
    }

    public static class ShortcutExtensionsSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.color;
                return t => target.color = Color.Lerp(from, endValue, t);
            });
        }
    }

    internal static class Tweens
    {
        private static readonly List<Tween> _running = new List<Tween>();

        public static void Add(Tween t)
        {
            _running.Add(t);
        }

        public static void Remove(Tween t)
        {
            _running.Remove(t);
        }

        public static void Clear()
        {
            _running.Clear();
        }

        public static void Update()
        {
            foreach (var t in _running.ToArray())
            {
                if (!t.Active || t.Paused || !_running.Contains(t))
                {
                    continue;
                }
                t.Elapsed += t.IndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                var progress = t.Duration <= 0 ? 1 : Math.Min(1, t.Elapsed / t.Duration);
                t.Apply(progress);
                if (progress >= 1 && t.Active)
                {
                    _running.Remove(t);
                    t.Finish();
                }
            }
        }
    }
}
