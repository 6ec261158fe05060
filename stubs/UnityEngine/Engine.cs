// Stand-in for UnityEngine (Unity's engine): the internal object registry, message dispatch and frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<ScriptableObject> s_scriptables = new List<ScriptableObject>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        internal static readonly List<Exception> Exceptions = new List<Exception>();
        internal static bool InFrame;
        internal static event Action<float> Frame;
        static bool s_dirty;

        sealed class InvokeEntry { public MonoBehaviour Target; public string Method; public float Due; public float Repeat; }

        // ---------- registry ----------
        internal static void Register(GameObject go) { s_objects.Add(go); }
        internal static void RegisterComponent(Component c) { if (c is MonoBehaviour mb) s_behaviours.Add(mb); }
        internal static void RegisterScriptableObject(ScriptableObject so) { s_scriptables.Add(so); }
        internal static SceneData SceneForNewObject() { return SceneManager.SceneForNewObject(); }

        internal static bool IsLive(GameObject g)
        {
            if (g._destroyed) return false;
            var root = g._transform.root.gameObject;
            if (root._isTemplate) return false;
            var s = g._scene;
            return s != null && s.isLoaded;
        }
        internal static IEnumerable<GameObject> LiveGameObjects() { return s_objects.ToArray().Where(IsLive); }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
                return LiveGameObjects().Where(g => includeInactive || g.activeInHierarchy).Cast<Object>().ToList();
            var res = new List<Object>();
            foreach (var g in LiveGameObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (var c in g._components) if (!c._destroyed && type.IsAssignableFrom(c.GetType())) res.Add(c);
            }
            foreach (var so in s_scriptables.ToArray()) if (!so._destroyed && type.IsInstanceOfType(so)) res.Add(so);
            return res;
        }

        // "A/B/C" matches an object C whose parents are B then A; fromRoot (or a leading '/') needs A to be a root.
        internal static GameObject FindGameObject(string path, bool fromRoot)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (path.StartsWith("/")) { fromRoot = true; path = path.Substring(1); }
            var parts = path.Split('/');
            string last = parts[parts.Length - 1];
            foreach (var g in LiveGameObjects())
            {
                if (g.name != last || !g.activeInHierarchy) continue;
                var t = g._transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t._parent;
                    if (t == null || t.gameObject.name != parts[i]) { ok = false; break; }
                }
                if (ok && fromRoot && t._parent != null) ok = false;
                if (ok) return g;
            }
            return null;
        }

        // ---------- reflection of messages ----------
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool IsEngineBase(Type x)
        {
            return x == null || x == typeof(MonoBehaviour) || x == typeof(Behaviour) || x == typeof(Component) || x == typeof(Object) || x == typeof(ScriptableObject) || x == typeof(object);
        }
        // argCount -1: any. Searches the type and its base types, private members included.
        internal static MethodInfo FindMethodByName(Type t, string name, int argCount)
        {
            var key = (t, name, argCount);
            lock (s_methods)
            {
                if (s_methods.TryGetValue(key, out var m)) return m;
                m = null;
                for (var x = t; !IsEngineBase(x) && m == null; x = x.BaseType)
                    foreach (var cand in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (cand.Name == name && !cand.IsGenericMethodDefinition && (argCount < 0 || cand.GetParameters().Length == argCount)) { m = cand; break; }
                s_methods[key] = m;
                return m;
            }
        }
        internal static MethodInfo FindMethod(Type t, string name, object value)
        {
            if (value != null)
            {
                var withArg = FindMethodByName(t, name, 1);
                if (withArg != null && withArg.GetParameters()[0].ParameterType.IsInstanceOfType(value)) return withArg;
            }
            return FindMethodByName(t, name, 0) ?? (value == null ? FindMethodByName(t, name, 1) : null);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (Exception e) { Report(e); }
            return null;
        }
        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }
        internal static object Message(object target, string name)
        {
            var m = FindMethodByName(target.GetType(), name, 0);
            return m == null ? null : Call(target, m, null);
        }

        internal static bool SendMessageTo(GameObject go, string method, object value)
        {
            bool any = false;
            foreach (var c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour) || c._destroyed) continue;
                var m = FindMethod(c.GetType(), method, value);
                if (m == null) continue;
                any = true;
                Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        // ---------- lifecycle ----------
        internal static void ActivateComponent(Component c)
        {
            if (c._destroyed) return;
            var go = c._gameObject;
            if (!c._awoken)
            {
                c._awoken = true;
                if (c is MonoBehaviour) Message(c, "Awake");
            }
            if (c._destroyed || !go.activeInHierarchy) return;
            if (c is Behaviour b && b._enabled && !b._enableDelivered)
            {
                b._enableDelivered = true;
                if (c is MonoBehaviour) Message(c, "OnEnable");
            }
        }
        internal static void DisableComponent(Behaviour b)
        {
            if (!b._enableDelivered) return;
            b._enableDelivered = false;
            if (b is MonoBehaviour) Message(b, "OnDisable");
        }
        internal static void Activate(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                ActivateComponent(c);
            }
            foreach (var ch in go._transform._children.ToArray())
                if (ch.gameObject.activeInHierarchy) Activate(ch.gameObject);
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go._components.ToArray())
            {
                if (c is Behaviour b) DisableComponent(b);
                if (c is MonoBehaviour mb) Coroutines.Stop(mb, x => true);
            }
            foreach (var ch in go._transform._children.ToArray()) Deactivate(ch.gameObject);
        }
        internal static void WakeScriptableObject(ScriptableObject so)
        {
            Message(so, "Awake");
            if (!so._destroyed) Message(so, "OnEnable");
        }

        // ---------- destruction ----------
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t)));
        }
        static void Subtree(GameObject go, List<GameObject> l)
        {
            l.Add(go);
            foreach (var c in go._transform._children.ToArray()) Subtree(c.gameObject, l);
        }
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed) return;
            s_dirty = true;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Subtree(go, all);
                foreach (var g in all)
                    foreach (var c in g._components.ToArray())
                        if (c is Behaviour b) DisableComponent(b);
                foreach (var g in all)
                    foreach (var c in g._components.ToArray())
                        if (c is MonoBehaviour && c._awoken && !c._destroyed) { c._awoken = false; Message(c, "OnDestroy"); }
                go._transform._parent?._children.Remove(go._transform);
                go._transform._parent = null;
                foreach (var g in all)
                {
                    g._destroyed = true;
                    foreach (var c in g._components) Forget(c);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b) DisableComponent(b);
                if (c is MonoBehaviour && c._awoken) { c._awoken = false; Message(c, "OnDestroy"); }
                c._gameObject?._components.Remove(c);
                Forget(c);
            }
            else if (obj is ScriptableObject so)
            {
                Message(so, "OnDisable");
                Message(so, "OnDestroy");
                so._destroyed = true;
            }
            else obj._destroyed = true;
        }
        static void Forget(Component c)
        {
            c._destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Coroutines.Stop(mb, x => true);
                CancelInvokes(mb, null);
            }
        }
        static void ProcessDestroyQueue(bool all)
        {
            for (int i = 0; i < s_destroyQueue.Count; i++)
            {
                var e = s_destroyQueue[i];
                if (all || e.Value <= Time.time)
                {
                    s_destroyQueue.RemoveAt(i--);
                    DestroyNow(e.Key);
                }
            }
            if (s_dirty)
            {
                s_dirty = false;
                s_objects.RemoveAll(g => g._destroyed);
                s_behaviours.RemoveAll(b => b._destroyed);
                s_scriptables.RemoveAll(s => s._destroyed);
            }
        }

        // ---------- invoke ----------
        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            s_invokes.RemoveAll(e => ReferenceEquals(e.Target, mb) && (method == null || e.Method == method));
        }
        static void ProcessInvokes()
        {
            foreach (var e in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(e)) continue;
                if (e.Target._destroyed) { s_invokes.Remove(e); continue; }
                if (Time.time < e.Due) continue;
                if (e.Repeat > 0f) e.Due += e.Repeat; else s_invokes.Remove(e);
                var m = FindMethodByName(e.Target.GetType(), e.Method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                else Call(e.Target, m, null);
            }
        }

        // ---------- frame ----------
        static bool Runs(MonoBehaviour b) { return !b._destroyed && b._enabled && b._started && b._gameObject.activeInHierarchy; }
        static void RunStarts()
        {
            for (int i = 0; i < s_behaviours.Count; i++)
            {
                var b = s_behaviours[i];
                if (b._started || b._destroyed || !b._awoken || !b._enabled || !b._gameObject.activeInHierarchy) continue;
                b._started = true;
                var m = FindMethodByName(b.GetType(), "Start", 0);
                if (m == null) continue;
                var r = Call(b, m, null);
                if (r is System.Collections.IEnumerator en && !b._destroyed) Coroutines.Start(b, en);
            }
        }
        static void RunMessage(string name)
        {
            foreach (var b in s_behaviours.ToArray())
            {
                if (!Runs(b)) continue;
                var m = FindMethodByName(b.GetType(), name, 0);
                if (m != null) Call(b, m, null);
            }
        }

        internal static void Step(float dt)
        {
            if (InFrame) throw new InvalidOperationException("Host.Step called from inside a frame");
            InFrame = true;
            try
            {
                Time.BeginFrame(dt);
                SceneManager.ProcessAsyncOperations();
                RunStarts();
                // FixedUpdate and the WaitForFixedUpdate resume after it run exactly once per
                // Step, whatever dt is, unlike Unity, which runs zero or more fixed steps per
                // frame depending on how much time has built up against the fixed timestep.
                RunMessage("FixedUpdate");
                Coroutines.Resume(Coroutines.Phase.Fixed);
                RunStarts();
                RunMessage("Update");
                var f = Frame;
                if (f != null)
                {
                    try { f(dt); } catch (Exception e) { Report(e); }
                }
                Coroutines.Resume(Coroutines.Phase.Normal);
                ProcessInvokes();
                RunMessage("LateUpdate");
                Coroutines.Resume(Coroutines.Phase.EndOfFrame);
                ProcessDestroyQueue(false);
            }
            finally { InFrame = false; }
            SceneManager.ProcessPendingLoads();
        }

        internal static void ApplicationMessage(string name, object arg)
        {
            foreach (var b in s_behaviours.ToArray())
            {
                if (b._destroyed || !b._gameObject.activeInHierarchy) continue;
                var m = FindMethod(b.GetType(), name, arg);
                if (m != null) Call(b, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }

        internal static void Reset()
        {
            foreach (var g in s_objects) { g._destroyed = true; foreach (var c in g._components) c._destroyed = true; }
            foreach (var s in s_scriptables) s._destroyed = true;
            s_objects.Clear();
            s_behaviours.Clear();
            s_scriptables.Clear();
            s_destroyQueue.Clear();
            s_invokes.Clear();
            Exceptions.Clear();
            Coroutines.Clear();
            Frame = null;
            InFrame = false;
        }
    }
}
