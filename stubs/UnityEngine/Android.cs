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
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { Log(methodName, args); return Default<ReturnType>(m_ClassName + "." + methodName); }
        public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { Log(methodName, args); return Default<ReturnType>(m_ClassName + "." + methodName); }
        public FieldType Get<FieldType>(string fieldName) { Log("get " + fieldName, null); return Default<FieldType>(m_ClassName + "." + fieldName); }
        public void Set<FieldType>(string fieldName, FieldType val) { Log("set " + fieldName, new object[] { val }); }
        public FieldType GetStatic<FieldType>(string fieldName) { Log("get " + fieldName, null); return Default<FieldType>(m_ClassName + "." + fieldName); }
        public void SetStatic<FieldType>(string fieldName, FieldType val) { Log("set " + fieldName, new object[] { val }); }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
        public virtual AndroidJavaObject Invoke(string methodName, object[] args) { return null; }
    }

    public delegate void AndroidJavaRunnable();
}
