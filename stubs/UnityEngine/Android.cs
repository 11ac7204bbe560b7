// Stand-in for the Unity engine's Android Java bridge (not rebuilt): there is no device here, so
// every call is written to Host.JavaCalls; a call that returns an object returns a new bridge
// object, a number returns 0, a string null. A runnable handed to runOnUiThread is run at once.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new", args);
        }

        protected void Record(string member, object[] args)
        {
            Host.JavaCalls.Add(className + "." + member + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        private T Answer<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(className + "." + member);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "runOnUiThread")
            {
                foreach (AndroidJavaRunnable runnable in args.OfType<AndroidJavaRunnable>())
                {
                    runnable();
                }
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Answer<T>(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Answer<T>(methodName);
        }

        public T Get<T>(string fieldName)
        {
            Record(fieldName, null);
            return Answer<T>(fieldName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, null);
            return Answer<T>(fieldName);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
