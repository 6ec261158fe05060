// Stand-in for UnityEngine's Android Java bridge (Unity's engine): every call is logged through Debug.Log and
// returns a default value (an AndroidJavaObject result is a new logging object).
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className ?? "";
            if (!(this is AndroidJavaClass)) Log("new", args);
        }
        protected void Log(string what, object[] args)
        {
            var a = args == null ? "" : string.Join(", ", args.Select(x => x is string s ? "\"" + s + "\"" : Convert.ToString(x)));
            Debug.Log("AndroidJava " + m_ClassName + "." + what + "(" + a + ")");
        }
        static T Default<T>(string className)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(className);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }
        public FieldType GetStatic<FieldType>(string fieldName) { Log("get " + fieldName, null); return Default<FieldType>(m_ClassName + "." + fieldName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
