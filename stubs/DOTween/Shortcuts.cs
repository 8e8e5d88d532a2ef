// A small working replacement for DOTween (namespace DG.Tweening), written for this project.
// The DOxxx shortcuts the game calls on transforms and UI components, and the by-target
// DOComplete / DOKill / DOPause / DOPlayForward. Each shortcut tween captures its start value when
// it is first moved (the frame after it is made) and goes from there to the end value.
// Shakes and punches are deterministic wobbles that end where they began.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.position,
                t => target.position = Snap(Vector3.LerpUnclamped(from, endValue, t), snapping));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale,
                t => target.localScale = Vector3.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);
        }

        /// <summary>Goes from the current local position through the waypoints, at an even speed.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            List<Vector3> line = null;
            List<float> lengths = null;
            return new Tweener(target, duration,
                () =>
                {
                    List<Vector3> points = new List<Vector3>();
                    points.Add(target.localPosition);
                    points.AddRange(path);
                    // Any path type other than CatmullRom is followed as straight pieces between
                    // the waypoints, whereas DOTween's CubicBezier paths curve.
                    line = pathType == PathType.CatmullRom ? CatmullRom(points, Math.Max(resolution, 10)) : points;
                    lengths = new List<float> { 0 };
                    for (int i = 1; i < line.Count; i++)
                    {
                        lengths.Add(lengths[i - 1] + Vector3.Distance(line[i - 1], line[i]));
                    }
                },
                t => target.localPosition = PointOnLine(line, lengths, t));
        }

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration, snapping);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = Vector3.zero;
            // The randomness argument is ignored here: the offset is the same fixed sine pattern
            // in x and y every run, with z left as it was, unlike DOTween, which shakes in random
            // directions.
            return new Tweener(target, duration, () => from = target.localPosition,
                t => target.localPosition = Snap(from + Wobble(t, strength, Math.Max(1, (int)Math.Round(vibrato * duration)), fadeOut), snapping));
        }

        /// <summary>Swings the local rotation towards punch and back, dying away; ends where it began.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = Vector3.zero;
            int swings = Math.Max(2, (int)(vibrato * duration));
            return new Tweener(target, duration, () => from = target.localEulerAngles,
                t =>
                {
                    float k = 0;
                    if (t > 0 && t < 1)
                    {
                        k = MathF.Sin(MathF.PI * swings * t) * (1 - t);
                        if (k < 0)
                        {
                            k *= elasticity;
                        }
                    }
                    target.localEulerAngles = from + punch * k;
                });
        }

        /// <summary>Completes this target's tweens, calling their OnComplete as DOTween does;
        /// withCallbacks (for callbacks laid inside sequences) changes nothing here.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return ForTarget(target, t =>
            {
                bool was = t.isComplete;
                t.Complete();
                return t.isComplete && !was;
            });
        }

        /// <summary>
        /// There is no complete argument here, unlike DOTween's DOKill, so a killed tween stays
        /// where it was.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return ForTarget(target, t =>
            {
                t.Kill();
                return true;
            });
        }

        public static int DOPause(this Component target)
        {
            return ForTarget(target, t =>
            {
                bool was = t.isPlaying;
                t.Pause();
                return was;
            });
        }

        public static int DOPlayForward(this Component target)
        {
            return ForTarget(target, t =>
            {
                bool was = t.isPlaying;
                t.PlayForward();
                return t.isPlaying && !was;
            });
        }

        // Runs an action on each running tween (not inside a sequence) whose target is exactly this object;
        // counts those it changed.
        private static int ForTarget(object target, Func<Tween, bool> action)
        {
            int count = 0;
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target) && action(t))
                {
                    count++;
                }
            }
            return count;
        }

        private static Tweener Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = Vector3.zero;
            Vector3 change = Vector3.zero;
            return new Tweener(target, duration,
                () =>
                {
                    from = get();
                    if (mode == RotateMode.LocalAxisAdd)
                    {
                        // endValue is added to the Euler angles component by component, even
                        // through DORotate, while DOTween's LocalAxisAdd turns about the object's
                        // local axes.
                        change = endValue;
                    }
                    else if (mode == RotateMode.FastBeyond360)
                    {
                        change = endValue - from;
                    }
                    else
                    {
                        // RotateMode.WorldAxisAdd also falls here and turns the short way to
                        // endValue, whereas DOTween adds endValue as a turn about the world axes.
                        change = new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
                    }
                },
                t => set(from + change * t));
        }

        // The same turn as d degrees, the short way round: -180 to 180.
        private static float Shortest(float d)
        {
            d = ((d % 360) + 360) % 360;
            return d > 180 ? d - 360 : d;
        }

        // A jump is a sequence (as in DOTween) holding one tween: straight across in x and z, and in y an
        // OutQuad rise or fall to the end height plus numJumps arcs of height jumpPower.
        // The sequence has DOTween's default ease, OutQuad, and the jumped object as its target.
        internal static Sequence Jump(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue,
            float jumpPower, int numJumps, float duration, bool snapping)
        {
            numJumps = Math.Max(1, numJumps);
            Vector3 from = Vector3.zero;
            Tweener move = new Tweener(target, duration, () => from = get(),
                t =>
                {
                    float arc = 0;
                    if (t > 0 && t < 1)
                    {
                        float f = t * numJumps - MathF.Floor(t * numJumps);
                        arc = 4 * f * (1 - f);
                    }
                    float y = from.y + (endValue.y - from.y) * DOTween.Evaluate(Ease.OutQuad, t) + jumpPower * arc;
                    set(Snap(new Vector3(from.x + (endValue.x - from.x) * t, y, from.z + (endValue.z - from.z) * t), snapping));
                }).SetEase(Ease.Linear);
            Sequence s = DOTween.Sequence().Insert(0, move).SetEase(Ease.OutQuad);
            s.target = target;
            return s;
        }

        // A deterministic shake offset: zero at the start and at the end, n swings across.
        internal static Vector3 Wobble(float t, float strength, int n, bool fadeOut)
        {
            if (t <= 0 || t >= 1)
            {
                return Vector3.zero;
            }
            float amp = strength * (fadeOut ? 1 - t : 1);
            return new Vector3(MathF.Sin(2 * MathF.PI * n * t) * amp, MathF.Sin(4 * MathF.PI * n * t) * amp * 0.5f, 0);
        }

        internal static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }

        internal static float Snap(float f, bool snapping)
        {
            return snapping ? MathF.Round(f) : f;
        }

        // The path sampled into short straight pieces; the waypoints themselves are on it.
        private static List<Vector3> CatmullRom(List<Vector3> p, int resolution)
        {
            List<Vector3> line = new List<Vector3> { p[0] };
            for (int i = 0; i < p.Count - 1; i++)
            {
                Vector3 p0 = p[Math.Max(i - 1, 0)];
                Vector3 p1 = p[i];
                Vector3 p2 = p[i + 1];
                Vector3 p3 = p[Math.Min(i + 2, p.Count - 1)];
                for (int k = 1; k < resolution; k++)
                {
                    float u = (float)k / resolution;
                    line.Add(0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u)
                        + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u)));
                }
                line.Add(p2);
            }
            return line;
        }

        private static Vector3 PointOnLine(List<Vector3> line, List<float> lengths, float t)
        {
            float total = lengths[lengths.Count - 1];
            if (t <= 0 || total <= 0)
            {
                return t >= 1 ? line[line.Count - 1] : line[0];
            }
            if (t >= 1)
            {
                return line[line.Count - 1];
            }
            float d = t * total;
            int i = 1;
            while (i < line.Count - 1 && lengths[i] < d)
            {
                i++;
            }
            float piece = lengths[i] - lengths[i - 1];
            return piece <= 0 ? line[i] : Vector3.LerpUnclamped(line[i - 1], line[i], (d - lengths[i - 1]) / piece);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = Vector2.zero;
            return new Tweener(target, duration, () => from = target.anchoredPosition,
                t => target.anchoredPosition = ShortcutExtensions.Snap(Vector2.LerpUnclamped(from, endValue, t), snapping));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.anchoredPosition.y,
                t =>
                {
                    Vector2 p = target.anchoredPosition;
                    p.y = ShortcutExtensions.Snap(from + (endValue - from) * t, snapping);
                    target.anchoredPosition = p;
                });
        }

        public static Sequence DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Jump(target, () => target.anchoredPosition, v => target.anchoredPosition = v,
                endValue, jumpPower, numJumps, duration, snapping);
        }

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector2 from = Vector2.zero;
            // As in DOShakePosition, randomness is ignored and the shake is a fixed pattern, not
            // DOTween's random one.
            return new Tweener(target, duration, () => from = target.anchoredPosition,
                t => target.anchoredPosition = ShortcutExtensions.Snap(
                    from + (Vector2)ShortcutExtensions.Wobble(t, strength, Math.Max(1, (int)Math.Round(vibrato * duration)), fadeOut), snapping));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.color.a,
                t =>
                {
                    Color c = target.color;
                    c.a = from + (endValue - from) * t;
                    target.color = c;
                });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.alpha,
                t => target.alpha = from + (endValue - from) * t);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color from = new Color(0, 0, 0, 0);
            return new Tweener(target, duration, () => from = target.color,
                t => target.color = Color.LerpUnclamped(from, endValue, t));
        }
    }
}
