// Stand-in for UnityEngine.Events (Unity's engine): UnityEvent and UnityAction, with runtime listeners and the
// persistent calls a prefab serializes (a target and a method taking the event's argument).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Runtime listeners are not serialized: Instantiate gives a copy with no runtime listeners, like Unity's
    // non-persistent listeners. Persistent calls are serialized (JSON: "m_PersistentCalls": [{"m_Target":
    // "./Child", "m_MethodName": "SetActive"}]), so a copy calls the copy's objects; they run before the
    // runtime listeners, as in Unity.
    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        class PersistentCall
        {
            [SerializeField] internal Object m_Target;
            [SerializeField] internal string m_MethodName;
        }

        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_ListenerList;
        List<Delegate> m_Listeners { get { return m_ListenerList ?? (m_ListenerList = new List<Delegate>()); } }

        protected void AddDelegate(Delegate d) { if (d != null) m_Listeners.Add(d); }
        protected void RemoveDelegate(Delegate d)
        {
            int i = m_Listeners.LastIndexOf(d);
            if (i >= 0) m_Listeners.RemoveAt(i);
        }
        protected Delegate[] Snapshot() { return m_Listeners.ToArray(); }
        protected void InvokePersistent(Type[] types, params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls)
            {
                if (call.m_Target == null) continue;
                var method = call.m_Target.GetType().GetMethod(call.m_MethodName, types);
                if (method == null) Debug.LogWarning("UnityEvent: no method " + call.m_MethodName + " on " + call.m_Target.GetType().Name);
                else method.Invoke(call.m_Target, args);
            }
        }
        public void RemoveAllListeners() { m_Listeners.Clear(); }
        public override string ToString() { return base.ToString() + " " + GetType().FullName; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }
        public void Invoke() { InvokePersistent(Type.EmptyTypes); foreach (UnityAction d in Snapshot()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }
        public void Invoke(T0 arg0) { InvokePersistent(new[] { typeof(T0) }, arg0); foreach (UnityAction<T0> d in Snapshot()) d(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
    }
}
