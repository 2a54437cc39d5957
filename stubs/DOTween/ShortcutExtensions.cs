// Stand-in for DOTween (Demigiant): the shortcuts the game calls on transforms, renderers, UI, audio and the
// camera. Each captures its start value when the tween starts and moves to the end value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's RotateMode also has LocalAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
    }

    /// <summary>
    /// DOTween also offers CatmullRom and CubicBezier paths; this stub has only straight segments,
    /// and DOPath ignores pathMode as well.
    /// </summary>
    public enum PathType
    {
        Linear,
    }

    public enum PathMode
    {
        Full3D,
        TopDown2D,
    }

    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Func<(Action<float>, float)> startup)
        {
            return new Tweener(target, duration, startup);
        }

        static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        static float MaxAbs(Vector3 v)
        {
            return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
        }

        // A punch swings about the start value, fading out, and ends back at it.
        static float Swing(float t, int vibrato)
        {
            return (float)Math.Sin(t * Math.Max(1, vibrato) * Math.PI) * (1f - t);
        }

        /// <summary>
        /// snapping is ignored here and in every other shortcut that takes it; in DOTween, true
        /// rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () =>
            {
                Vector3 start = target.position;
                return (t => target.position = Vector3.LerpUnclamped(start, endValue, t), Vector3.Distance(start, endValue));
            });
        }

        // Moves one float value, read and written through the given accessors.
        static Tweener FloatTo(object target, float endValue, float duration, Func<float> get, Action<float> set)
        {
            return To(target, duration, () =>
            {
                float start = get();
                return (t => set(Lerp(start, endValue, t)), Math.Abs(endValue - start));
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTo(target, endValue, duration, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTo(target, endValue, duration, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return (t => target.localPosition = Vector3.LerpUnclamped(start, endValue, t), Vector3.Distance(start, endValue));
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTo(target, endValue, duration, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTo(target, endValue, duration, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return (t => target.localScale = Vector3.LerpUnclamped(start, endValue, t), Vector3.Distance(start, endValue));
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return FloatTo(target, endValue, duration, () => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z));
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return FloatTo(target, endValue, duration, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z));
        }

        // Fast takes the shortest way; FastBeyond360 turns through the euler angles as given, full turns and
        // more; WorldAxisAdd adds the rotation about the world axes.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () =>
            {
                Quaternion start = target.rotation;
                switch (mode)
                {
                    case RotateMode.FastBeyond360:
                        Vector3 startAngles = target.eulerAngles;
                        return (t => target.rotation = Quaternion.Euler(Vector3.LerpUnclamped(startAngles, endValue, t)), MaxAbs(endValue - startAngles));
                    case RotateMode.WorldAxisAdd:
                        return (t => target.rotation = Quaternion.Euler(endValue * t) * start, MaxAbs(endValue));
                    default:
                        Quaternion end = Quaternion.Euler(endValue);
                        return (t => target.rotation = Quaternion.Slerp(start, end, t), Quaternion.Angle(start, end));
                }
            });
        }

        /// <summary>
        /// elasticity is ignored in all three punches, which swing as a fading sine; in DOTween it
        /// sets how far the punch goes past the start in the opposite direction.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return To(target, duration, () =>
            {
                Vector3 start = target.localPosition;
                return (t => target.localPosition = start + punch * Swing(t, vibrato), punch.magnitude);
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return To(target, duration, () =>
            {
                Quaternion start = target.localRotation;
                return (t => target.localRotation = start * Quaternion.Euler(punch * Swing(t, vibrato)), MaxAbs(punch));
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return To(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return (t => target.localScale = start + punch * Swing(t, vibrato), punch.magnitude);
            }).SetEase(Ease.Linear);
        }

        // Moves along straight lines from the current position through the waypoints, at even speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            return To(target, duration, () =>
            {
                List<Vector3> points = new List<Vector3> { target.position };
                points.AddRange(path);
                float total = 0f;
                for (int i = 1; i < points.Count; i++)
                {
                    total += Vector3.Distance(points[i - 1], points[i]);
                }
                return (t =>
                {
                    float along = t * total;
                    for (int i = 1; i < points.Count; i++)
                    {
                        float segment = Vector3.Distance(points[i - 1], points[i]);
                        if (along <= segment || i == points.Count - 1)
                        {
                            target.position = Vector3.LerpUnclamped(points[i - 1], points[i], segment > 0f ? Math.Min(along / segment, 1f) : 1f);
                            return;
                        }
                        along -= segment;
                    }
                }, total);
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return FloatTo(target, endValue, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return FloatTo(target, endValue, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return FloatTo(target, endValue, duration, () => target.alpha, a => target.alpha = a);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return FloatTo(target, endValue, duration, () => target.volume, v => target.volume = v);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTo(target, endValue, duration, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y));
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return FloatTo(target, endValue, duration, () => target.orthographicSize, size => target.orthographicSize = size);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in DOTween.On(target))
            {
                t.Kill(complete);
                count++;
            }
            return count;
        }

        /// <summary>
        /// withCallbacks is ignored and is not passed to CompleteNow, unlike DOTween, which uses it
        /// to decide whether callbacks fire on completion.
        /// </summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            int count = 0;
            foreach (Tween t in DOTween.On(target))
            {
                t.CompleteNow();
                count++;
            }
            return count;
        }

        /// <summary>
        /// includeDelay is ignored and is not passed to Restart, unlike DOTween, which uses it to
        /// decide whether the restart waits out the delay again.
        /// </summary>
        public static int DORestart(this Component target, bool includeDelay = true)
        {
            int count = 0;
            foreach (Tween t in DOTween.On(target))
            {
                t.Restart();
                count++;
            }
            return count;
        }
    }
}
