// Stand-in for UnityEngine.Events: UnityEvent and UnityAction, with the persistent calls a view sets up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase : IRemappable
    {
        // A view's calls: target object, component type, method, optional string argument.
        internal List<(GameObject target, string type, string method, string arg)> mPersistent = new List<(GameObject, string, string, string)>();

        internal void AddPersistent(GameObject target, string call)
        {
            int dot = call.LastIndexOf('.'), paren = call.IndexOf('(');
            string arg = paren < 0 ? null : call.Substring(paren + 2, call.Length - paren - 4);
            if (paren >= 0) { call = call.Substring(0, paren); }
            mPersistent.Add((target, call.Substring(0, dot), call.Substring(dot + 1), arg));
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (var (target, type, method, arg) in mPersistent.ToList())
            {
                Component c = target == null ? null : target.GetComponent(type);
                if (c == null) continue;
                // The fixed argument of a persistent call is always handed over as a string here,
                // while Unity's persistent calls can also carry int, float, bool or object
                // arguments.
                object[] callArgs = arg != null ? new object[] { arg } : args;
                MethodInfo m = Find(c.GetType(), method, callArgs.Length);
                if (m == null && callArgs.Length > 0 && (m = Find(c.GetType(), method, 0)) != null) callArgs = new object[0];
                if (m == null) { Debug.LogError("UnityEvent: " + type + " has no method " + method); continue; }
                try { m.Invoke(c, callArgs); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        static MethodInfo Find(Type type, string method, int count)
        {
            MethodInfo m = null;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
            return m;
        }

        object IRemappable.Remap(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.mPersistent = mPersistent.Select(p => ((GameObject)map(p.target), p.type, p.method, p.arg)).ToList();
            copy.CopyListeners();
            return copy;
        }
        protected abstract void CopyListeners();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> mListeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { mListeners.Add(call); }
        public void RemoveListener(UnityAction call) { mListeners.Remove(call); }
        public void RemoveAllListeners() { mListeners.Clear(); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction a in mListeners.ToList()) a();
        }
        protected override void CopyListeners() { mListeners = new List<UnityAction>(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> mListeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { mListeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { mListeners.Remove(call); }
        public void RemoveAllListeners() { mListeners.Clear(); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> a in mListeners.ToList()) a(arg0);
        }
        protected override void CopyListeners() { mListeners = new List<UnityAction<T0>>(); }
    }
}
