// Stand-in for DOTween (Demigiant): a small working replacement, written from the game's calls. Tweens advance
// on the engine's frames with scaled time, interpolate from the value at their start to the end value with
// their ease, loop, and then complete (OnComplete, WaitForCompletion). A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only five eases, where DOTween's Ease has a much larger set.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutQuad,
        InOutCubic,
        OutBack,
    }

    public enum LogBehaviour
    {
        Verbose,
    }

    public delegate void TweenCallback();

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        sealed class Settings : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
            {
                // Only the tweener capacity is used, and the list is only ever grown. The
                // sequences capacity is ignored, unlike DOTween, which sizes its pools for both.
                tweens.Capacity = Math.Max(tweens.Capacity, tweenersCapacity);
                return this;
            }
        }

        /// <summary>
        /// All three settings are ignored here and a new settings object comes back on each call,
        /// unlike DOTween, which applies the recycling, safe-mode and log-level choices given.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return new Settings();
        }

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        internal static IEnumerable<Tween> On(object target)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (ReferenceEquals(t.target, target) && t.IsActive)
                {
                    yield return t;
                }
            }
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.Update(deltaTime);
            }
            tweens.RemoveAll(t => !t.IsActive);
        }

        internal static void Reset()
        {
            tweens.Clear();
        }
    }

    public class Tween
    {
        internal readonly object target;
        readonly Func<(Action<float> apply, float distance)> startup;
        Action<float> apply;
        float duration;
        float elapsed;
        int loops = 1;
        int loopsDone;
        bool started;
        bool complete;
        bool killed;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased;
        internal TweenCallback onComplete;

        internal Tween(object target, float duration, Func<(Action<float>, float)> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            DOTween.Add(this);
        }

        internal bool IsActive { get { return !complete && !killed; } }

        internal void SetLoopCount(int count)
        {
            loops = count;
        }

        void Start()
        {
            started = true;
            (Action<float> applyValue, float distance) = startup();
            apply = applyValue;
            if (speedBased)
            {
                duration = duration > 0f ? distance / duration : 0f;
            }
        }

        bool TargetGone
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        internal void Update(float deltaTime)
        {
            if (!IsActive)
            {
                return;
            }
            if (TargetGone)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                Start();
            }
            elapsed += deltaTime;
            if (duration <= 0f)
            {
                Complete();
                return;
            }
            while (elapsed >= duration && (loops < 0 || loopsDone + 1 < loops))
            {
                elapsed -= duration;
                loopsDone++;
            }
            if (elapsed >= duration)
            {
                Complete();
                return;
            }
            apply(Evaluate(elapsed / duration));
        }

        void Complete()
        {
            if (!IsActive || TargetGone)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                Start();
            }
            apply(Evaluate(1f));
            complete = true;
            if (onComplete != null)
            {
                try
                {
                    onComplete();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal void Restart()
        {
            if (started)
            {
                apply(Evaluate(0f));
            }
            elapsed = 0f;
            loopsDone = 0;
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                default:
                    return -t * (t - 2f);
            }
        }

        public void Kill(bool complete = false)
        {
            if (complete)
            {
                Complete();
            }
            killed = true;
        }

        internal void CompleteNow()
        {
            Complete();
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitForTween(this);
        }

        sealed class WaitForTween : CustomYieldInstruction
        {
            readonly Tween tween;

            public WaitForTween(Tween tween)
            {
                this.tween = tween;
            }

            public override bool keepWaiting { get { return tween.IsActive; } }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<(Action<float>, float)> startup) : base(target, duration, startup)
        {
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // -1 loops forever; each loop restarts from the start value.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.SetLoopCount(loops);
            return t;
        }

        // The duration given becomes a speed: units (or degrees) a second.
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            t.speedBased = isSpeedBased;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}

namespace DG.Tweening.Plugins
{
    // The game imports this namespace of DOTween's plugins but calls none of its members.
    static class NamespaceOnly
    {
    }
}
