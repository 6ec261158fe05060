// Stand-in for DOTween (Demigiant's tweening plug-in): the DOTween and DOVirtual static classes, the
// chained settings (TweenSettingsExtensions) and the shortcut extensions the game calls
// (ShortcutExtensions for Transform, DOTweenModuleUI for Image and CanvasGroup).
// Defaults as in DOTween: ease OutQuad, loops 1, auto-kill on, scaled time (SetUpdate(true) or
// DelayedCall's ignoreTimeScale=true switch to unscaled time).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Ease given to new tweens (DOTween's default, OutQuad).</summary>
        public static Ease defaultEaseType = Ease.OutQuad;

        /// <summary>Kills every tween; returns how many were killed. OnComplete fires only with complete=true.</summary>
        public static int KillAll(bool complete = false)
        {
            var all = DOTweenCore.Active.ToArray();
            int n = 0;
            foreach (var t in all)
            {
                if (!t.active) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds (unscaled time unless ignoreTimeScale is false).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return new DelayedCallTween(delay, callback, ignoreTimeScale);
        }

        /// <summary>Tweens a float from..to over duration, passing each value to onVirtualUpdate.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new ValueTweener(null, duration, () => e =>
            {
                if (onVirtualUpdate != null) onVirtualUpdate(from + (to - from) * e);
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.delay = delay < 0f ? 0f : delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = ease;
            return t;
        }

        /// <summary>isIndependentUpdate=true: the tween runs on unscaled time (ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        /// <summary>loops=-1: infinite.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null || !t.active || t.started) return t;
            t.loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onComplete = action;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onStart = action;
            return t;
        }
    }

    /// <summary>Transform shortcuts.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new ValueTweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return e => target.localScale = Lerp(from, new Vector3(endValue, endValue, endValue), e);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return e =>
                {
                    Vector3 p = target.localPosition;
                    float y = from + (endValue - from) * e;
                    p.y = snapping ? (float)Math.Round(y) : y;
                    target.localPosition = p;
                };
            });
        }

        /// <summary>Punches localScale towards scale+punch and back, ending where it started.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // Here vibrato sets the number of sine half-waves over the whole tween, whatever its
            // length. In DOTween, the number of swings grows with the duration.
            int vib = vibrato < 1 ? 1 : vibrato;
            var t = new ValueTweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return e =>
                {
                    float k = Punch(e, vib, elasticity);
                    target.localScale = new Vector3(from.x + punch.x * k, from.y + punch.y * k, from.z + punch.z * k);
                };
            });
            t.easeType = Ease.Linear;
            return t;
        }

        /// <summary>Shakes localPosition around where it started, and puts it back at the end.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int vib = vibrato < 1 ? 1 : vibrato;
            // Unlike DOTween, which picks shake directions from Unity's random generator so each
            // shake differs, this stub seeds System.Random with a fixed value on each call. Every
            // shake therefore repeats the same offsets.
            var rnd = new System.Random(12345);
            var t = new ValueTweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                int lastStep = -1;
                Vector3 offset = Vector3.zero;
                return e =>
                {
                    if (e >= 1f) { target.localPosition = from; return; }
                    // Here vibrato is the number of new offsets across the whole tween, whatever
                    // its duration. In DOTween it is scaled by the duration in seconds.
                    int step = (int)(e * vib);
                    if (step != lastStep)
                    {
                        lastStep = step;
                        float fade = fadeOut ? 1f - e : 1f;
                        double azimuth = rnd.NextDouble() * Math.PI * 2;
                        double elevation = (rnd.NextDouble() - 0.5) * Math.PI * Math.Min(1.0, randomness / 180.0);
                        offset = new Vector3((float)(Math.Cos(azimuth) * Math.Cos(elevation)) * strength.x * fade,
                                             (float)(Math.Sin(azimuth) * Math.Cos(elevation)) * strength.y * fade,
                                             (float)Math.Sin(elevation) * strength.z * fade);
                    }
                    var p = new Vector3(from.x + offset.x, from.y + offset.y, from.z + offset.z);
                    if (snapping) p = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z));
                    target.localPosition = p;
                };
            });
            t.easeType = Ease.Linear;
            return t;
        }

        // A damped oscillation that is 0 at e=0 and e=1.
        internal static float Punch(float e, int vibrato, float elasticity)
        {
            if (e <= 0f || e >= 1f) return 0f;
            float damp = 1f - e;
            float swing = (float)Math.Sin(e * Math.PI * vibrato);
            float el = elasticity < 0f ? 0f : (elasticity > 1f ? 1f : elasticity);
            // elasticity 0: only the outward part of the swing; 1: full back-and-forth.
            if (swing < 0f) swing *= el;
            return swing * damp;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
        }

        internal static Color Lerp(Color a, Color b, float e)
        {
            return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
        }
    }

    /// <summary>UI shortcuts (DOTween's UI module).</summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f) endValue = 1f; else if (endValue < 0f) endValue = 0f;
            return new ValueTweener(target, duration, () =>
            {
                float from = target.fillAmount;
                return e => target.fillAmount = from + (endValue - from) * e;
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new ValueTweener(target, duration, () =>
            {
                Color from = target.color;
                return e => target.color = ShortcutExtensions.Lerp(from, endValue, e);
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new ValueTweener(target, duration, () =>
            {
                float from = target.color.a;
                return e =>
                {
                    Color c = target.color;
                    c.a = from + (endValue - from) * e;
                    target.color = c;
                };
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new ValueTweener(target, duration, () =>
            {
                float from = target.alpha;
                return e => target.alpha = from + (endValue - from) * e;
            });
        }
    }
}
