// Stand-in for Unity Standard Assets' CrossPlatformInput: CrossPlatformInputManager and its
// VirtualAxis, with the axis values kept in memory. (The game's CustomJoystick only declares
// VirtualAxis fields.) An axis that is not registered reads 0.
using System;
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> s_axes = new Dictionary<string, VirtualAxis>();

        public static bool AxisExists(string name) { return name != null && s_axes.ContainsKey(name); }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axis == null) return;
            if (s_axes.ContainsKey(axis.name))
                throw new Exception("There is already a virtual axis named " + axis.name + " registered.");
            s_axes.Add(axis.name, axis);
        }

        public static void UnRegisterVirtualAxis(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            s_axes.Remove(name);
        }

        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis a;
            return name != null && s_axes.TryGetValue(name, out a) ? a : null;
        }

        public static float GetAxis(string name) { var a = VirtualAxisReference(name); return a == null ? 0f : a.GetValue; }
        public static float GetAxisRaw(string name) { var a = VirtualAxisReference(name); return a == null ? 0f : a.GetValueRaw; }

        public static void SetAxis(string name, float value)
        {
            var a = VirtualAxisReference(name);
            if (a == null) { a = new VirtualAxis(name); RegisterVirtualAxis(a); }
            a.Update(value);
        }

        public static void SetAxisZero(string name) { SetAxis(name, 0f); }

        public class VirtualAxis
        {
            float m_Value;

            public string name { get; private set; }
            public bool matchWithInputManager { get; private set; }

            public VirtualAxis(string name) : this(name, true) { }

            public VirtualAxis(string name, bool matchToInputSettings)
            {
                this.name = name;
                matchWithInputManager = matchToInputSettings;
            }

            /// <summary>Unregisters this axis from the manager.</summary>
            public void Remove() { UnRegisterVirtualAxis(name); }

            public void Update(float value) { m_Value = value; }

            public float GetValue { get { return m_Value; } }
            public float GetValueRaw { get { return m_Value; } }
        }
    }
}
