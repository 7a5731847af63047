// Stand-in for DOTween (tweens on the player's game time that end on the target value); not DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only linear, sine and power (quad to quint) eases exist here; DOTween's Ease also has expo,
    /// circ, elastic, back, bounce and flash curves.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint }
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        static readonly List<Tween> s_live = new List<Tween>();
        static bool s_hooked;

        internal Object target;
        internal float duration, delay, elapsed, delayLeft;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, backwards, autoKill = true, started, killed;
        internal TweenCallback onComplete;

        protected Tween(Object target, float duration)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            if (!s_hooked) { s_hooked = true; Engine.FrameStarted += UpdateAll; }
            s_live.Add(this);
        }

        static void UpdateAll()
        {
            // Every tween advances on the frame hook by Time.deltaTime only; the update types and
            // time-scale-independent updates that DOTween offers through SetUpdate are absent.
            foreach (var t in s_live.ToList()) t.Step(Time.deltaTime);
            s_live.RemoveAll(t => t.killed);
        }

        float Total { get { return loops < 0 ? float.PositiveInfinity : duration * Math.Max(1, loops); } }

        void Step(float dt)
        {
            if (killed || !playing) return;
            if (!target) { Kill(); return; }
            if (!backwards && delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            if (!started) { started = true; Startup(); }
            elapsed = Mathf.Clamp(elapsed + (backwards ? -dt : dt), 0f, Total);
            Apply();
            if (!backwards && elapsed >= Total)
            {
                playing = false;
                onComplete?.Invoke();
                if (autoKill) Kill();
            }
            else if (backwards && elapsed <= 0f) playing = false;
        }

        void Apply()
        {
            if (duration <= 0f) { Set(backwards && elapsed <= 0f ? 0f : 1f); return; }
            int loop = (int)Math.Min(Math.Floor(elapsed / duration), loops < 0 ? int.MaxValue : Math.Max(1, loops) - 1);
            float local = Mathf.Clamp01((elapsed - loop * duration) / duration);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = 1f - local;
            Set(Evaluate(ease, local));
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
            }
            int power = ease <= Ease.InOutQuad ? 2 : ease <= Ease.InOutCubic ? 3 : ease <= Ease.InOutQuart ? 4 : 5;
            int kind = ((int)ease - (int)Ease.InQuad) % 3;
            if (ease == Ease.Unset) { power = 2; kind = 1; }
            if (kind == 0) return Mathf.Pow(t, power);
            if (kind == 1) return 1f - Mathf.Pow(1f - t, power);
            return t < 0.5f ? Mathf.Pow(2f * t, power) / 2f : 1f - Mathf.Pow(-2f * t + 2f, power) / 2f;
        }

        protected abstract void Startup();
        protected abstract void Set(float eased);

        internal void Kill() { killed = true; playing = false; }
        internal void PlayForward() { if (killed) return; backwards = false; playing = !started || elapsed < Total; if (!started) delayLeft = delay; }
        internal void PlayBackwards() { if (killed || !started) return; backwards = true; playing = elapsed > 0f; }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> set;
        internal Tweener(Object target, float duration) : base(target, duration) { }
        protected override void Startup() { startup(); }
        protected override void Set(float eased) { set(eased); }

        /// <summary>A tween from the getter's value when it starts (or to it, when from) to the end value.</summary>
        internal static Tweener Make<T>(Object target, Func<T> get, Action<T> put, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add = null, bool relative = false, bool from = false)
        {
            var t = new Tweener(target, duration);
            T a = default, b = default;
            t.startup = () =>
            {
                a = get();
                b = relative ? add(a, end) : end;
                if (from) { var x = a; a = b; b = x; }
            };
            t.set = e => put(lerp(a, b, e));
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Make(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration, Vector3.LerpUnclamped);
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Make(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration, Vector3.LerpUnclamped);
        }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Make(target, () => target.position.x, x => target.position = new Vector3(snapping ? Mathf.Round(x) : x, target.position.y, target.position.z),
                endValue, duration, Mathf.LerpUnclamped);
        }
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Make(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, Mathf.LerpUnclamped);
        }
    }
}
