// A small working replacement for DOTween (namespace DG.Tweening), written for this project.
// Only what the game calls is here: tweens, sequences, eases, loops, play control and callbacks.
// The engine stand-in calls DOTween.Tick once a frame and DOTween.Clear on a fresh start.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Full3D
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }

    /// <summary>The tween manager: the list of running tweens, stepped once a frame by the engine.</summary>
    public static class DOTween
    {
        // Time differences smaller than this count as equal, so that a 1 s tween at 30 frames a second
        // completes on its 30th frame even when the sum of the float deltas falls just short of 1.
        internal const float Epsilon = 1e-5f;

        // Tweens that are not inside a sequence, in the order they were made.
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            tweens.Add(s);
            return s;
        }

        /// <summary>Called by the engine once a frame, after the game's updates. deltaTime is scaled.</summary>
        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            int frame = Time.frameCount;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || t.createdFrame >= frame)
                {
                    continue;
                }
                if (t.TargetDestroyed())
                {
                    t.Kill();
                    continue;
                }
                if (!t.isPlaying)
                {
                    continue;
                }
                t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                if (t.active && t.isComplete)
                {
                    t.isPlaying = false;
                    if (t.autoKill)
                    {
                        t.Kill();
                    }
                }
            }
        }

        /// <summary>Called by the engine on a fresh start: forgets every tween.</summary>
        internal static void Clear()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.Kill();
            }
            tweens.Clear();
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            // As DOTween's safe mode does, an error inside a callback is logged and the tweens go on.
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e);
            }
        }

        internal static float Evaluate(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return -x * (x - 2);
                case Ease.OutBack:
                    const float s = 1.70158f;
                    x -= 1;
                    return x * x * ((s + 1) * x + s) + 1;
                default:
                    return x;
            }
        }
    }

    /// <summary>What Tweener and Sequence share: time, loops, ease, play state and callbacks.</summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal bool isPlaying = true;
        internal bool active = true;
        internal bool started;
        internal bool isComplete;
        internal float position;
        internal int completedLoops;
        internal int createdFrame;
        internal Sequence parent;
        internal float startInParent;
        internal TweenCallback onComplete;
        internal TweenCallback onRewind;

        internal Tween(Ease ease)
        {
            this.ease = ease;
            createdFrame = Time.frameCount;
        }

        internal float FullDuration
        {
            get { return loops < 0 ? duration : duration * loops; }
        }

        // The loop being shown: at the very end of a loop it is still that loop, not the next one.
        internal int LoopIndex
        {
            get { return position >= duration && completedLoops > 0 ? completedLoops - 1 : completedLoops; }
        }

        // Captures the start values, the first time the tween is moved.
        internal abstract void Startup();

        // Shows the tween at its current position and completed loops.
        internal abstract void Apply(int prevLoopIndex);

        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        // The eased progress through the loop being shown, 0 to 1 (Yoyo runs odd loops backwards).
        internal float EasedProgress(int loopIndex)
        {
            float f = duration <= 0 ? (completedLoops > 0 ? 1 : 0) : position / duration;
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                f = 1 - f;
            }
            return DOTween.Evaluate(ease, f);
        }

        /// <summary>Moves a playing, top-level tween on by dt seconds.</summary>
        internal void Advance(float dt)
        {
            if (duration <= 0)
            {
                Goto(0, loops < 0 ? completedLoops + 1 : loops);
                return;
            }
            float to = position + dt;
            int done = completedLoops;
            if (to + DOTween.Epsilon >= duration)
            {
                int n = (int)((to + DOTween.Epsilon) / duration);
                done += n;
                to = Math.Max(0, to - n * duration);
            }
            if (loops >= 0 && done >= loops)
            {
                done = loops;
                to = duration;
            }
            Goto(to, done);
        }

        /// <summary>Shows a tween inside a sequence at the given time since its start, loops included.</summary>
        internal void GotoElapsed(float elapsed, bool forward)
        {
            if (elapsed + DOTween.Epsilon >= FullDuration && (forward || elapsed > 0))
            {
                Goto(duration, loops);
            }
            else if (elapsed <= 0 || duration <= 0)
            {
                Goto(0, 0);
            }
            else
            {
                int n = (int)(elapsed / duration);
                Goto(elapsed - n * duration, n);
            }
        }

        internal void Goto(float toPosition, int toLoops)
        {
            if (!active)
            {
                return;
            }
            if (TargetDestroyed())
            {
                Kill();
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            int prevLoopIndex = LoopIndex;
            bool wasRewound = position <= 0 && completedLoops <= 0;
            bool wasComplete = isComplete;
            position = toPosition;
            completedLoops = toLoops;
            isComplete = loops >= 0 && completedLoops >= loops;
            if (isComplete)
            {
                completedLoops = loops;
                position = duration;
            }
            Apply(prevLoopIndex);
            if (!active)
            {
                return;
            }
            if (position <= 0 && completedLoops <= 0 && !wasRewound)
            {
                DOTween.Call(onRewind);
            }
            if (isComplete && !wasComplete)
            {
                DOTween.Call(onComplete);
            }
        }

        internal void Rewind()
        {
            isPlaying = false;
            Goto(0, 0);
        }

        internal void Complete()
        {
            if (!active || loops < 0 || isComplete)
            {
                return;
            }
            Goto(duration, loops);
            isPlaying = false;
            if (autoKill && parent == null)
            {
                Kill();
            }
        }

        internal virtual void Kill()
        {
            active = false;
            isPlaying = false;
            DOTween.tweens.Remove(this);
        }
    }

    /// <summary>A tween of one property; made by the DOxxx shortcuts.</summary>
    public class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> setter;

        /// <param name="startup">captures the start value</param>
        /// <param name="setter">sets the property for a progress: 0 the start value, 1 the end value
        /// (more than 1 for Incremental loops, outside 0..1 for eases that overshoot)</param>
        internal Tweener(object target, float duration, Action startup, Action<float> setter)
            : base(Ease.OutQuad)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.setter = setter;
            DOTween.tweens.Add(this);
        }

        internal override void Startup()
        {
            startup();
        }

        internal override void Apply(int prevLoopIndex)
        {
            int index = LoopIndex;
            float e = EasedProgress(index);
            if (loopType == LoopType.Incremental)
            {
                e += index;
            }
            setter(e);
        }
    }

    /// <summary>Tweens laid on one timeline, each from its own start time.</summary>
    public sealed class Sequence : Tween
    {
        // Sorted by start time; tweens with the same start keep the order they were put in.
        private readonly List<Tween> children = new List<Tween>();
        // The timeline time last shown.
        private float timeline;

        internal Sequence()
            : base(Ease.Linear)
        {
        }

        internal void Add(float atPosition, Tween t)
        {
            if (t == null || !t.active || t.parent != null || t == this)
            {
                return;
            }
            DOTween.tweens.Remove(t);
            t.parent = this;
            t.startInParent = atPosition;
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            int i = children.Count;
            while (i > 0 && children[i - 1].startInParent > atPosition)
            {
                i--;
            }
            children.Insert(i, t);
            duration = Math.Max(duration, atPosition + t.FullDuration);
        }

        internal override void Startup()
        {
            timeline = 0;
        }

        internal override void Apply(int prevLoopIndex)
        {
            int index = LoopIndex;
            if (index > prevLoopIndex)
            {
                // Finish the loop that was showing, then go to the start of the next one.
                bool wasBackwards = loopType == LoopType.Yoyo && prevLoopIndex % 2 == 1;
                RenderTo(wasBackwards ? 0 : duration);
                if (loopType != LoopType.Yoyo)
                {
                    RenderTo(0);
                }
            }
            RenderTo(EasedProgress(index) * duration);
        }

        // Moves the timeline to a time: forwards, the tweens it reaches go to their place in start order;
        // backwards, the tweens it leaves go back in the reverse order, so the earliest start values win.
        private void RenderTo(float to)
        {
            float from = timeline;
            timeline = to;
            if (to >= from)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    Tween c = children[i];
                    if (c.active && c.startInParent <= to && c.startInParent + c.FullDuration >= from)
                    {
                        c.GotoElapsed(to - c.startInParent, true);
                    }
                }
            }
            else
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    Tween c = children[i];
                    if (c.active && c.started && c.startInParent <= from && c.startInParent + c.FullDuration >= to)
                    {
                        c.GotoElapsed(to - c.startInParent, false);
                    }
                }
            }
        }

        internal override void Kill()
        {
            base.Kill();
            foreach (Tween c in children)
            {
                c.Kill();
            }
        }
    }

    /// <summary>Settings, chained after a tween is made; each returns the tween with its own type.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null)
            {
                t.loops = loops < -1 ? 0 : loops == 0 ? 1 : loops;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null)
            {
                t.loopType = loopType;
            }
            return SetLoops(t, loops);
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        /// <summary>isIndependentUpdate: the tween runs on unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onRewind = action;
            }
            return t;
        }

        /// <summary>Puts t at the end of the sequence's timeline.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t);
            return s;
        }

        /// <summary>Puts t on the sequence's timeline at the given time.</summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t);
            return s;
        }
    }

    /// <summary>Play control. A killed tween, or one inside a sequence, ignores these.</summary>
    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.parent == null)
            {
                t.isPlaying = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.parent == null && !t.isComplete)
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            Play(t);
        }

        /// <summary>Back to the start (start values shown, OnRewind called if it had moved) and plays.</summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t != null && t.active && t.parent == null)
            {
                t.Rewind();
                t.isPlaying = t.active;
            }
        }

        /// <summary>Back to the start (start values shown, OnRewind called if it had moved), paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t != null && t.active && t.parent == null)
            {
                t.Rewind();
            }
        }
    }
}
