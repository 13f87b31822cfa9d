// Stand-in for the Unity engine's Java bridge. A Java class name finds the C# stand-in of the same full name
// (stubs/Launcher); an unknown class, method or field throws AndroidJavaException, as on a device without it.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type mType;
        internal readonly object mInstance;

        public AndroidJavaObject(string className, params object[] args)
        {
            mType = FindClass(className);
            try { mInstance = Activator.CreateInstance(mType, args.Select(Unwrap).ToArray()); }
            catch (MissingMethodException) { throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.ToString()); }
        }
        internal AndroidJavaObject(Type type, object instance) { mType = type; mInstance = instance; }

        internal static Type FindClass(string className)
        {
            Type t = Engine.Assemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null);
            return t ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        static object Unwrap(object arg) { return arg is AndroidJavaObject j ? j.mInstance : arg; }

        object Invoke(bool isStatic, string method, object[] args)
        {
            object[] a = args.Select(Unwrap).ToArray();
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // Methods are found by C# reflection, by name and by argument count and types, with
            // any primitive allowed for a primitive parameter; Unity builds a JNI signature from
            // the arguments instead.
            MethodInfo m = mType.GetMethods(flags).FirstOrDefault(x => x.Name == method && Fits(x.GetParameters(), a));
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + mType.FullName + "." + method);
            ParameterInfo[] ps = m.GetParameters();
            for (int i = 0; i < a.Length; i++) if (a[i] != null && !ps[i].ParameterType.IsInstanceOfType(a[i])) a[i] = Convert.ChangeType(a[i], ps[i].ParameterType);
            try { return m.Invoke(isStatic ? null : mInstance, a); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.ToString()); }
        }

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                Type p = ps[i].ParameterType;
                if (args[i] == null) { if (p.IsValueType) return false; continue; }
                if (p.IsInstanceOfType(args[i])) continue;
                if (!(p.IsPrimitive && args[i].GetType().IsPrimitive)) return false;
            }
            return true;
        }

        static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return value == null ? default(T) : (T)(object)new AndroidJavaObject(value.GetType(), value);
            if (value == null) return default(T);
            return value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
        }

        public void Call(string methodName, params object[] args) { Invoke(false, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(false, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(true, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(true, methodName, args)); }

        object Member(string name, bool isStatic)
        {
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            FieldInfo f = mType.GetField(name, flags);
            if (f != null) return f.GetValue(isStatic ? null : mInstance);
            PropertyInfo p = mType.GetProperty(name, flags);
            if (p != null) return p.GetValue(isStatic ? null : mInstance);
            // Falls back to a public C# property of that name; Unity's Get and GetStatic read Java
            // fields only.
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + mType.FullName + "." + name);
        }
        public T Get<T>(string fieldName) { return Wrap<T>(Member(fieldName, false)); }
        public T GetStatic<T>(string fieldName) { return Wrap<T>(Member(fieldName, true)); }

        /// <summary>
        /// Does nothing, unlike Unity, where Dispose releases the reference held to the Java
        /// object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }
    }
}
