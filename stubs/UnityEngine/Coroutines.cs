// Stand-in for UnityEngine (Unity's engine): coroutines, yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal string _methodName;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        // what the coroutine waits for
        internal Coroutines.Phase _phase;
        internal int _minFrame;
        internal float _until = float.NegativeInfinity;
        internal Func<bool> _ready;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                bool w = Time.realtimeSinceStartup < m_WaitUntil;
                if (!w) m_WaitUntil = -1f;
                return w;
            }
        }
        public override void Reset() { m_WaitUntil = -1f; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;
        internal bool m_AllowSceneActivation = true;
        /// <summary>
        /// This field is private and has no public completed event to feed it, so nothing outside
        /// Finish reaches it and Finish finds no handler to call; Unity's AsyncOperation exposes a
        /// completed event for registering such callbacks.
        /// </summary>
        Action<AsyncOperation> m_Completed;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
        public bool allowSceneActivation { get { return m_AllowSceneActivation; } set { m_AllowSceneActivation = value; } }
        internal void Finish()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            m_Progress = 1f;
            var c = m_Completed;
            m_Completed = null;
            if (c == null) return;
            try { c(this); } catch (Exception e) { Engine.Report(e); }
        }
    }

    internal static class Coroutines
    {
        internal enum Phase { Normal, Fixed, EndOfFrame }
        static readonly List<Coroutine> s_active = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner._destroyed || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { _owner = owner, _root = routine, _methodName = methodName };
            c._stack.Push(routine);
            s_active.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in s_active.ToArray())
                if (ReferenceEquals(c._owner, owner) && which(c)) { c._done = true; s_active.Remove(c); }
        }
        internal static void Clear() { s_active.Clear(); }

        // Runs the coroutine until its next yield and records what that yield waits for.
        static void Advance(Coroutine c)
        {
            while (!c._done)
            {
                var top = c._stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e); Finish(c); return; }
                if (c._done) return;   // stopped from inside
                if (!moved)
                {
                    c._stack.Pop();
                    if (c._stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c._phase = Phase.Normal;
                c._minFrame = Time.frameCount + 1;
                c._until = float.NegativeInfinity;
                c._ready = null;
                switch (y)
                {
                    case null: break;
                    case WaitForSeconds w: c._until = Time.time + w.m_Seconds; break;
                    case WaitForEndOfFrame _: c._phase = Phase.EndOfFrame; c._minFrame = Engine.InFrame ? Time.frameCount : Time.frameCount + 1; break;
                    case WaitForFixedUpdate _: c._phase = Phase.Fixed; break;
                    case Coroutine other: c._ready = () => other._done; c._minFrame = Time.frameCount; break;
                    case AsyncOperation op: c._ready = () => op.isDone; break;
                    case CustomYieldInstruction cy: c._ready = () => !cy.keepWaiting; break;
                    case IEnumerator nested: c._stack.Push(nested); continue;
                    default: break;
                }
                return;
            }
        }
        static void Finish(Coroutine c)
        {
            c._done = true;
            s_active.Remove(c);
        }

        internal static void Resume(Phase phase)
        {
            foreach (var c in s_active.ToArray())
            {
                if (c._done || c._phase != phase) continue;
                if (c._owner._destroyed || !c._owner._gameObject.activeInHierarchy) { Finish(c); continue; }
                if (Time.frameCount < c._minFrame || Time.time < c._until) continue;
                if (c._ready != null)
                {
                    bool ok;
                    try { ok = c._ready(); } catch (Exception e) { Engine.Report(e); Finish(c); continue; }
                    if (!ok) continue;
                }
                Advance(c);
            }
        }
    }
}
