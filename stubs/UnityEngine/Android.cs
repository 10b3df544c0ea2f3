// Stand-in for the Unity engine (not rebuilt): the Java side of a device (channel SDKs, Baidu voice, alarms).
// Every call is recorded where the host or a test can read it. A call that returns a value answers
// not logged in, no token, unpaid (false, null, 0) unless a test's own call set an answer for it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaCall
    {
        public string ClassName;
        public string Method;
        public object[] Args;

        public override string ToString() { return ClassName + "." + Method + "(" + string.Join(", ", Args) + ")"; }
    }

    public class AndroidJavaObject : IDisposable
    {
        public static List<AndroidJavaCall> calls = new List<AndroidJavaCall>();
        private static Dictionary<string, object> s_Answers = new Dictionary<string, object>();

        public string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        // A test's own answer to every later call of that method, e.g. SetAnswer("isLogined", true).
        public static void SetAnswer(string method, object value) { s_Answers[method] = value; }

        public static void ClearAll()
        {
            calls.Clear();
            s_Answers.Clear();
        }

        private object Record(string method, object[] args, Type returnType)
        {
            calls.Add(new AndroidJavaCall { ClassName = className, Method = method, Args = args });
            if (returnType == typeof(AndroidJavaObject)) return new AndroidJavaObject(className);
            object answer;
            if (s_Answers.TryGetValue(method, out answer)) return answer;
            return returnType != null && returnType.IsValueType ? Activator.CreateInstance(returnType) : null;
        }

        public void Call(string methodName, params object[] args) { Record(methodName, args, null); }
        public T Call<T>(string methodName, params object[] args) { return (T)Record(methodName, args, typeof(T)); }
        public void CallStatic(string methodName, params object[] args) { Record(methodName, args, null); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Record(methodName, args, typeof(T)); }
        public T GetStatic<T>(string fieldName) { return (T)Record(fieldName, new object[0], typeof(T)); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
