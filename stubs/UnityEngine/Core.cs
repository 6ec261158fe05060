// Stand-in for UnityEngine (Unity's engine): Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int s_nextId = 1;
        internal int _id = s_nextId++;
        internal string _name = "";
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value ?? ""; }
        }

        public override int GetHashCode() { return _id; }
        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && _destroyed;
        }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // Assets (not GameObjects/components) are copied member-wise by Instantiate.
        internal virtual Object CloneAsset()
        {
            var c = (Object)MemberwiseClone();
            c._id = s_nextId++;
            c._destroyed = false;
            return c;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, null, null); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.SetSceneRecursive(SceneManager.DontDestroyScene);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T), false); }
        public static Object FindObjectOfType(Type type, bool includeInactive) { return Engine.FindObjects(type, includeInactive).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T), false).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isTemplate;      // root of a Resources prefab: never active, in no scene
        internal SceneData _scene;
        string _tag = "Untagged";
        /// <summary>
        /// A plain field here, so any int is kept; Unity's layer property only accepts 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Array.Empty<Type>()) { }
        public GameObject(string name, params Type[] components)
        {
            _name = name ?? "";
            Init(false);
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool template)
        {
            _name = name ?? "";
            Init(template);
        }
        void Init(bool template)
        {
            _isTemplate = template;
            _scene = template ? null : Engine.SceneForNewObject();
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted here, and null or empty becomes Untagged; Unity throws when the
        /// tag is not defined in the project.
        /// </summary>
        public string tag { get { return _tag; } set { _tag = string.IsNullOrEmpty(value) ? "Untagged" : value; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_activeSelf) return false;
                var p = _transform._parent;
                if (p == null) return !_isTemplate;
                return p.gameObject.activeInHierarchy;
            }
        }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        // activeSelf chain without the template flag: lookups on prefab assets behave like on active objects
        internal bool ActiveForSearch
        {
            get
            {
                for (var t = _transform; t != null; t = t._parent)
                    if (!t.gameObject._activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_destroyed || _activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        internal void SetSceneRecursive(SceneData s)
        {
            _scene = s;
            foreach (var c in _transform._children) c.gameObject.SetSceneRecursive(s);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a concrete Component type");
                return null;
            }
            if (type == typeof(Transform)) return _transform;
            if (type.GetCustomAttributes(typeof(DisallowMultipleComponent), true).Length > 0 && GetComponent(type) != null)
            {
                Debug.LogWarning("Can't add component '" + type.Name + "' to " + name + " because such a component is already added.");
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (r != null && r != type && GetComponent(r) == null) AddComponent(r);
            return AddComponentRaw(type, true);
        }

        internal Component AddComponentRaw(Type type, bool lifecycle)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (_transform.GetType() == type) return _transform;
                return ReplaceTransform(type);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            SerialRules.InitDefaults(c);
            _components.Add(c);
            Engine.RegisterComponent(c);
            if (lifecycle && activeInHierarchy) Engine.ActivateComponent(c);
            return c;
        }

        Transform ReplaceTransform(Type type)
        {
            var old = _transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t._gameObject = this;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t._parent = old._parent;
            t._children.AddRange(old._children);
            foreach (var c in t._children) c._parent = t;
            if (old._parent != null)
            {
                int i = old._parent._children.IndexOf(old);
                if (i >= 0) old._parent._children[i] = t;
            }
            _components[0] = t;
            _transform = t;
            old._destroyed = true;
            return t;
        }

        static bool Match(Component c, Type t) { return c != null && !c._destroyed && t.IsAssignableFrom(c.GetType()); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in _components) if (Match(c, type)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return _components.Where(c => Match(c, type)).ToArray(); }

        internal void CollectInChildren(Type type, bool includeInactive, List<Component> result, bool firstOnly)
        {
            if (!includeInactive && !ActiveForSearch) return;
            foreach (var c in _components)
                if (Match(c, type)) { result.Add(c); if (firstOnly) return; }
            foreach (var ch in _transform._children.ToArray())
            {
                ch.gameObject.CollectInChildren(type, includeInactive, result, firstOnly);
                if (firstOnly && result.Count > 0) return;
            }
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>();
            CollectInChildren(type, includeInactive, l, true);
            return l.Count > 0 ? l[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>();
            CollectInChildren(type, includeInactive, l, false);
            return l.ToArray();
        }
        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var t = _transform; t != null; t = t._parent)
            {
                var go = t.gameObject;
                if (!includeInactive && !go.ActiveForSearch) continue;
                var c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject?._transform; } }
        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : _name; }
            set { if (_gameObject != null) _gameObject.name = value; else _name = value; }
        }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _enableDelivered;   // OnEnable has run and OnDisable has not

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_destroyed || _gameObject == null || !_gameObject.activeInHierarchy) return;
                if (value) Engine.ActivateComponent(this);
                else Engine.DisableComponent(this);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            if (e == null) return null;
            return Coroutines.Start(this, e, methodName);
        }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = CreateRaw(type);
            if (so != null) Engine.WakeScriptableObject(so);
            return so;
        }
        internal static ScriptableObject CreateRaw(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("ScriptableObject.CreateInstance: cannot create " + type);
                return null;
            }
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            SerialRules.InitDefaults(so);
            Engine.RegisterScriptableObject(so);
            return so;
        }
    }

    internal static class TypeFinder
    {
        static readonly Dictionary<string, Type> s_cache = new Dictionary<string, Type>();
        // Full name first; a bare name is tried in the UnityEngine namespaces, then by simple name.
        public static Type Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_cache)
            {
                if (s_cache.TryGetValue(name, out var hit)) return hit;
                Type t = null;
                var asms = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var a in asms) { t = a.GetType(name, false); if (t != null) break; }
                if (t == null)
                    foreach (var prefix in new[] { "UnityEngine.", "UnityEngine.UI.", "UnityEngine.EventSystems." })
                    {
                        t = typeof(Object).Assembly.GetType(prefix + name, false);
                        if (t != null) break;
                    }
                if (t == null)
                {
                    foreach (var a in asms)
                    {
                        Type[] types;
                        try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                        t = types.FirstOrDefault(x => x.Name == name || x.FullName == name);
                        if (t != null) break;
                    }
                }
                s_cache[name] = t;
                return t;
            }
        }
    }
}
