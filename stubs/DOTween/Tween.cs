// Stand-in for DOTween (Demigiant's tweening plug-in): the Tween/Tweener classes, their callbacks
// and the frame loop that advances them. Only what the game's scripts call is here.
//
// Tweens really advance: the first tween created hooks DOTweenCore.OnFrame onto
// UnityEngine.Host.Frame (raised once per frame after Update). Each frame a tween advances by
// Time.deltaTime, or by the frame's unscaled delta after SetUpdate(true). A tween created during a
// frame's tween pass first moves on the next frame. A tween whose target (a UnityEngine.Object) has
// been destroyed is killed. As in DOTween's safe mode, an exception thrown by a callback is logged
// (Debug.LogError) and the other tweens go on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>Any tween (DOTween's Tween). Settings are chained through TweenSettingsExtensions.</summary>
    public abstract class Tween
    {
        // Settings
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal object target;
        internal TweenCallback onStart, onUpdate, onComplete, onStepComplete;

        // State
        internal bool active = true;      // false once killed
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool started;             // startup (start value capture) done, OnStart fired
        internal float elapsedDelay;
        internal float position;           // time inside the current loop
        internal int completedLoops;

        internal Tween()
        {
            DOTweenCore.Add(this);
        }

        /// <summary>Kills the tween. With complete=true it first jumps to its end and fires OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !isComplete) Complete();
            active = false;
            isPlaying = false;
            DOTweenCore.Remove(this);
        }

        /// <summary>True while the tween is alive, not paused and not complete (false, without error, once killed).</summary>
        public bool IsPlaying() { return active && isPlaying && !isComplete; }

        /// <summary>Sends the tween to its end, firing OnComplete (no effect with infinite loops).</summary>
        public void Complete()
        {
            if (!active || isComplete || loops < 0) return;
            if (!started) Start();
            if (!active) return;
            completedLoops = loops;
            position = duration;
            ApplyAtEnd();
            Call(onUpdate);
            Finish();
        }

        // ---------- internals ----------

        internal bool TargetDestroyed()
        {
            var uo = target as UnityEngine.Object;
            return !ReferenceEquals(uo, null) && uo == null;
        }

        // Capture start values; fire OnStart.
        void Start()
        {
            started = true;
            try { Startup(); }
            catch (Exception e) { DOTweenCore.LogCallbackError(e); Kill(); return; }
            Call(onStart);
        }

        /// <summary>Called once when the tween starts (after its delay): read start values.</summary>
        internal virtual void Startup() { }

        /// <summary>Set the target for an eased fraction 0..1 (with overshoot for some eases).</summary>
        internal virtual void Apply(float easedFraction) { }

        void ApplyAtPosition()
        {
            float t = duration <= 0f ? 1f : position / duration;
            if (t > 1f) t = 1f;
            bool backwards = loopType == LoopType.Yoyo && (completedLoops % 2 == 1);
            Apply(EaseFunctions.Evaluate(easeType, backwards ? 1f - t : t));
        }

        void ApplyAtEnd()
        {
            // Where the last loop ends: a Yoyo with an even loop count ends back at the start.
            bool endsAtStart = loopType == LoopType.Yoyo && loops % 2 == 0;
            Apply(EaseFunctions.Evaluate(easeType, endsAtStart ? 0f : 1f));
        }

        void Finish()
        {
            isComplete = true;
            isPlaying = false;
            Call(onStepComplete);
            if (!active) return;
            Call(onComplete);
            if (autoKill) Kill();
        }

        internal void Call(TweenCallback cb)
        {
            if (cb == null || !active) return;
            try { cb(); }
            catch (Exception e) { DOTweenCore.LogCallbackError(e); }
        }

        /// <summary>One frame step of dt seconds.</summary>
        internal void Step(float dt)
        {
            if (!active || !isPlaying || isComplete) return;
            if (TargetDestroyed()) { Kill(); return; }

            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            if (!started) { Start(); if (!active) return; }

            int totalLoops = loops == 0 ? 1 : loops;
            float pos = position + dt;
            if (duration <= 0f)
            {
                if (totalLoops < 0) { ApplyAtPosition(); Call(onUpdate); return; }
                completedLoops = totalLoops;
                position = 0f;
                ApplyAtEnd();
                Call(onUpdate);
                Finish();
                return;
            }
            while (pos >= duration)
            {
                if (totalLoops >= 0 && completedLoops + 1 >= totalLoops)
                {
                    completedLoops = totalLoops;
                    position = duration;
                    ApplyAtEnd();
                    Call(onUpdate);
                    if (active) Finish();
                    return;
                }
                completedLoops++;
                pos -= duration;
                Call(onStepComplete);
                if (!active) return;
            }
            position = pos;
            ApplyAtPosition();
            Call(onUpdate);
        }
    }

    /// <summary>A tween that animates a value (DOTween's Tweener).</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    // A tween driven by two delegates: startup captures the start value and returns the applier.
    internal sealed class ValueTweener : Tweener
    {
        readonly Func<Action<float>> _startup;
        Action<float> _apply;

        internal ValueTweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration < 0f ? 0f : duration;
            _startup = startup;
        }

        internal override void Startup() { _apply = _startup(); }

        internal override void Apply(float easedFraction)
        {
            if (_apply == null) return;
            if (TargetDestroyed()) { Kill(); return; }
            try { _apply(easedFraction); }
            catch (Exception e) { DOTweenCore.LogCallbackError(e); Kill(); }
        }
    }

    // The tween DOVirtual.DelayedCall returns: an empty interval that calls back when it ends.
    internal sealed class DelayedCallTween : Tween
    {
        internal DelayedCallTween(float delay, TweenCallback callback, bool ignoreTimeScale)
        {
            this.delay = delay < 0f ? 0f : delay;
            this.duration = 0f;
            this.onStepComplete = callback;
            this.isIndependentUpdate = ignoreTimeScale;
            this.target = callback;
            this.easeType = Ease.Linear;
        }
    }

    /// <summary>The tween registry and the frame hook.</summary>
    internal static class DOTweenCore
    {
        internal static readonly List<Tween> Active = new List<Tween>();
        static readonly Action<float> s_handler = OnFrame;
        static FieldInfo s_frameField;
        static bool s_frameFieldLooked;

        internal static void Add(Tween t)
        {
            EnsureHooked();
            Active.Add(t);
        }

        internal static void Remove(Tween t) { Active.Remove(t); }

        // Host.Reset clears Host.Frame. When our handler is no longer on it, the engine was reset: the
        // tweens of the old run are dropped and the handler is put back. The handler list is read
        // through reflection (Host.Frame forwards to the engine's internal Frame event); when it
        // cannot be read, the handler is only re-subscribed (removed first, so it is never doubled).
        static void EnsureHooked()
        {
            bool? hooked = IsHooked();
            if (hooked == true) return;
            if (hooked == false)
            {
                foreach (var t in Active.ToArray()) { t.active = false; t.isPlaying = false; }
                Active.Clear();
            }
            UnityEngine.Host.Frame -= s_handler;
            UnityEngine.Host.Frame += s_handler;
        }

        // true/false: whether s_handler is subscribed; null: unknown.
        static bool? IsHooked()
        {
            if (!s_frameFieldLooked)
            {
                s_frameFieldLooked = true;
                const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
                s_frameField = typeof(UnityEngine.Host).GetField("Frame", flags);
                if (s_frameField == null)
                {
                    var engine = typeof(UnityEngine.Host).Assembly.GetType("UnityEngine.Engine", false);
                    if (engine != null) s_frameField = engine.GetField("Frame", flags);
                }
                if (s_frameField != null && !typeof(Delegate).IsAssignableFrom(s_frameField.FieldType)) s_frameField = null;
            }
            if (s_frameField == null) return null;
            var d = s_frameField.GetValue(null) as Delegate;
            if (d == null) return false;
            foreach (var h in d.GetInvocationList())
                if (h.Equals(s_handler)) return true;
            return false;
        }

        static void OnFrame(float unscaledDelta)
        {
            if (Active.Count == 0) return;
            float scaled = UnityEngine.Time.deltaTime;
            foreach (var t in Active.ToArray())
            {
                if (!t.active) continue;
                t.Step(t.isIndependentUpdate ? unscaledDelta : scaled);
            }
        }

        internal static void LogCallbackError(Exception e)
        {
            UnityEngine.Debug.LogError("DOTween: an error inside a tween callback was caught: " + e);
        }
    }
}
