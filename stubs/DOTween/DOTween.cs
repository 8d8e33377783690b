// Stand-in for the DOTween tween library, written from the game's calls in src/ (the DO... extension
// methods and the settings chained on them). Tweens really run: the engine calls
// TweenEngine.Update(scaledDeltaTime) once a frame, after every script's Update.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three eases exist here. DOTween's Ease has many more, such as Linear and the In and
    /// InOut curves, so code naming any other ease won't compile against this stub.
    /// </summary>
    public enum Ease { OutQuad, OutBack, OutBounce }

    /// <summary>Which single axis a vector tween writes (None: all of them).</summary>
    public enum AxisConstraint { None, X, Y, Z }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, delayLeft, loopPos;
        internal int loops = 1, completedLoops;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onStart;
        internal bool alive = true, paused, started, startFired;

        internal abstract void Capture();                      // reads the start value from the target
        internal abstract void Apply(float raw, float eased);  // writes start + (end - start) * eased

        internal void Restart(bool includeDelay)
        {
            delayLeft = includeDelay ? delay : 0f;
            loopPos = 0f; completedLoops = 0; paused = false;
            if (started) Apply(0f, 0f);
        }

        internal void Step(float dt)
        {
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft; delayLeft = 0f;
            }
            if (!started)
            {
                started = true;
                Capture();
                if (!startFired) { startFired = true; onStart?.Invoke(); if (!alive) return; }
            }
            loopPos += dt;
            if (loopPos < duration - 1e-4f) { float r = loopPos / duration; Apply(r, EaseCurve.Evaluate(ease, r)); return; }
            Apply(1f, 1f);
            completedLoops++;
            if (loops >= 0 && completedLoops >= Math.Max(loops, 1))
            {
                TweenManager.Remove(this);
                onComplete?.Invoke();
                return;
            }
            loopPos -= duration;
            if (loopPos < 0f || loopPos >= duration) loopPos = 0f;
            float r2 = duration > 0f ? loopPos / duration : 0f;
            Apply(r2, EaseCurve.Evaluate(ease, r2));   // next loop: back from the start value
        }
    }

    public class Tweener : Tween
    {
        readonly Action capture;
        readonly Action<float, float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action capture, Action<float, float> apply)
        {
            this.target = target; this.duration = Math.Max(0f, duration);
            this.capture = capture; this.apply = apply;
            TweenManager.Add(this);
        }

        internal override void Capture() => capture();
        internal override void Apply(float raw, float eased) => apply(raw, eased);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = Math.Max(0f, delay); return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// Takes only the loop count. DOTween also has SetLoops(loops, LoopType) with Yoyo and
        /// Incremental, while every loop here restarts from the start value.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops < 0 ? -1 : loops; return t; }
    }

    static class EaseCurve
    {
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return t * (2f - t); // OutQuad
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, VectorOptions options)
        {
            Vector3 start = default(Vector3);
            return new Tweener(target, duration, () => start = get(), (raw, k) =>
            {
                Vector3 v = Vector3.LerpUnclamped(start, end, k);
                if (options.snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                if (options.axisConstraint != AxisConstraint.None)
                {
                    Vector3 cur = get();
                    if (options.axisConstraint == AxisConstraint.X) cur.x = v.x;
                    else if (options.axisConstraint == AxisConstraint.Y) cur.y = v.y;
                    else cur.z = v.z;
                    v = cur;
                }
                set(v);
            });
        }

        /// <summary>
        /// DOTween's DOJump and DOLocalJump return a Sequence built from up and down moves on Y.
        /// Here they return one Tweener whose lift is jumpPower times the absolute sine of raw
        /// progress, zero at both ends; with two jumps it peaks at raw 0.25 and 0.75.
        /// </summary>
        static Tweener Jump(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float jumpPower, int numJumps, float duration)
        {
            Vector3 start = default(Vector3);
            int jumps = Math.Max(1, numJumps);
            return new Tweener(target, duration, () => start = get(), (raw, k) =>
            {
                float lift = raw <= 0f || raw >= 1f ? 0f : jumpPower * Mathf.Abs(Mathf.Sin(raw * jumps * Mathf.PI));
                Vector3 v = Vector3.LerpUnclamped(start, end, k);
                v.y += lift;
                set(v);
            });
        }

        static VectorOptions Axis(AxisConstraint axis, bool snapping = false) => new VectorOptions { axisConstraint = axis, snapping = snapping };

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => Vector(t, () => t.position, v => t.position = v, endValue, duration, default(VectorOptions));
        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
            => Vector(t, () => t.position, v => t.position = v, new Vector3(endValue, 0f, 0f), duration, Axis(AxisConstraint.X));
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration)
            => Vector(t, () => t.position, v => t.position = v, new Vector3(0f, 0f, endValue), duration, Axis(AxisConstraint.Z));
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
            => Vector(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, default(VectorOptions));
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
            => Vector(t, () => t.localPosition, v => t.localPosition = v, new Vector3(endValue, 0f, 0f), duration, Axis(AxisConstraint.X));
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => Vector(t, () => t.localPosition, v => t.localPosition = v, new Vector3(0f, endValue, 0f), duration, Axis(AxisConstraint.Y, snapping));
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => DOScale(t, new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => Vector(t, () => t.localScale, v => t.localScale = v, endValue, duration, default(VectorOptions));

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            Quaternion start = default(Quaternion), end = Quaternion.Euler(endValue);
            return new Tweener(t, duration, () => start = t.rotation,
                (raw, k) => t.rotation = raw >= 1f ? end : Quaternion.SlerpUnclamped(start, end, k));
        }

        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
            => Jump(t, () => t.position, v => t.position = v, endValue, jumpPower, numJumps, duration);
        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
            => Jump(t, () => t.localPosition, v => t.localPosition = v, endValue, jumpPower, numJumps, duration);

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = default(Color);
            return new Tweener(target, duration, () => start = target.color, (raw, k) => target.color = Color.LerpUnclamped(start, endValue, k));
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color start = default(Color);
            return new Tweener(target, duration, () => start = target.color, (raw, k) => target.color = Color.LerpUnclamped(start, endValue, k));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.fillAmount, (raw, k) => target.fillAmount = Mathf.LerpUnclamped(start, endValue, k));
        }

        /// <summary>Kills every tween of this target (no OnComplete); returns how many.</summary>
        public static int DOKill(this Transform t) => TweenManager.ForTarget(t, tw => TweenManager.Remove(tw));
        /// <summary>Pauses every tween of this target; returns how many.</summary>
        public static int DOPause(this Transform t) => TweenManager.ForTarget(t, tw => tw.paused = true);
        /// <summary>Rewinds every tween of this target to its start value and plays it; returns how many.</summary>
        public static int DORestart(this Transform t, bool includeDelay = true) => TweenManager.ForTarget(t, tw => tw.Restart(includeDelay));
    }

    /// <summary>Driven by the engine stand-in: Update once a frame with the scaled delta time, Clear on a world reset.</summary>
    internal static class TweenEngine
    {
        public static void Update(float dt) => TweenManager.Update(dt);
        public static void Clear() => TweenManager.Clear();
    }
}

namespace DG.Tweening.Core
{
    /// <summary>Holds the live tweens and steps them.</summary>
    public static class TweenManager
    {
        static readonly List<Tween> active = new List<Tween>();

        internal static void Add(Tween t) => active.Add(t);
        internal static void Remove(Tween t) { t.alive = false; active.Remove(t); }

        internal static void Clear()
        {
            foreach (Tween t in active) t.alive = false;
            active.Clear();
        }

        internal static int ForTarget(UnityEngine.Object target, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
                if (t.alive && ReferenceEquals(t.target, target)) { action(t); n++; }
            return n;
        }

        internal static void Update(float dt)
        {
            if (!(dt > 0f)) return; // time stopped: nothing advances
            foreach (Tween t in active.ToArray())
            {
                if (!t.alive) continue;                              // killed earlier in this update
                if (t.target == null) { Remove(t); continue; }       // destroyed target: stop silently
                if (t.paused) continue;
                t.Step(dt);
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Options of a Vector3 tween: the one axis it writes, and whether it rounds to whole units.</summary>
    public struct VectorOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
    }
}
