// Stand-in for Behavior Designer (Opsive's behaviour-tree plug-in), runtime part: shared variables,
// the global variable store and the BehaviorTree component. Values are only kept in memory; no tree
// is ever run.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>A named value shared between tasks, trees or globally.</summary>
    public abstract class SharedVariable
    {
        public string Name { get; set; }
        public abstract object GetValue();
        public abstract void SetValue(object value);
        public override string ToString() { var v = GetValue(); return v == null ? "(null)" : v.ToString(); }
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;
        public T Value { get { return mValue; } set { mValue = value; } }
        public override object GetValue() { return mValue; }
        public override void SetValue(object value) { mValue = value == null ? default(T) : (T)value; }
    }

    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) { return new SharedInt { mValue = value }; }
    }

    public class SharedGameObject : SharedVariable<GameObject>
    {
    }

    /// <summary>The global variables every tree can read. SetVariable stores the given object itself.</summary>
    public class GlobalVariables
    {
        static GlobalVariables s_instance;
        readonly Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();

        public static GlobalVariables Instance
        {
            get { if (s_instance == null) s_instance = new GlobalVariables(); return s_instance; }
        }

        public void SetVariable(string name, SharedVariable item)
        {
            if (name == null) return;
            if (item != null) item.Name = name;
            _variables[name] = item;
        }
    }

    /// <summary>A behaviour tree component: holds its variables; no tasks run.</summary>
    public class BehaviorTree : MonoBehaviour
    {
        readonly Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();

        public void SetVariable(string name, SharedVariable item)
        {
            if (name == null) return;
            if (item != null) item.Name = name;
            _variables[name] = item;
        }
    }
}
