// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): calls reach the C# handlers that StandIn.Android.Java registers for the Java classes the code names.
using System;
using System.Linq;
using System.Reflection;
using StandIn.Android;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly JavaObject Target;

        internal AndroidJavaObject(JavaObject target) { Target = target; }

        public AndroidJavaObject(string className, params object[] args) : this(Java.New(className, Java.Unwrap(args))) { }

        public void Call(string methodName, params object[] args) => Target.Call(methodName, Java.Unwrap(args));

        public T Call<T>(string methodName, params object[] args) => Java.Wrap<T>(Target.Call(methodName, Java.Unwrap(args)));

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, where it releases the reference held to
        /// the Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Java.Class(className)) { }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

        public T GetStatic<T>(string fieldName) => Java.Wrap<T>(Target.Get(fieldName));
    }

    public class AndroidJavaProxy
    {
        internal readonly string JavaInterface;

        public AndroidJavaProxy(string javaInterface) { JavaInterface = javaInterface; }

        /// <summary>Java calls an interface method: the proxy's method of that name runs.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + JavaInterface + "." + methodName);
            return m.Invoke(this, args) as AndroidJavaObject;
        }
    }
}
