// Stand-in for the Unity engine's MonoBehaviour: coroutines, Invoke and the yield instructions the project uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal float mWakeTime;
        internal bool mDone;
        internal string mMethodName;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { mOwner = owner; mStack.Push(routine); }

        /// <summary>Runs until the next yield that waits; false once finished.</summary>
        internal bool Step()
        {
            while (!mDone)
            {
                if (mOwner.mDestroyed || !mOwner.gameObject.activeInHierarchy) { mDone = true; break; }
                IEnumerator top = mStack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); mDone = true; break; }
                if (!more)
                {
                    mStack.Pop();
                    if (mStack.Count == 0) { mDone = true; break; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { mStack.Push(nested); continue; }
                mWait = y;
                if (y is WaitForSeconds w) mWakeTime = Time.time + w.mSeconds;
                return true;
            }
            return false;
        }

        internal bool Ready(bool endOfFrame)
        {
            switch (mWait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= mWakeTime - 1e-4f;
                case Coroutine c: return c.mDone;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return !endOfFrame;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mStarted;
        internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();
        internal readonly List<Engine.Invocation> mInvokes = new List<Engine.Invocation>();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine(this, routine);
            if (!co.Step()) return co;
            mCoroutines.Add(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            // found is ignored, so a missing method gives a null coroutine and no message, whereas
            // Unity logs an error that the coroutine could not be started.
            var routine = Engine.CallByName(this, methodName, value, out bool found) as IEnumerator;
            Coroutine co = StartCoroutine(routine);
            if (co != null) co.mMethodName = methodName;
            return co;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in mCoroutines.Where(c => c.mStack.Last() == routine)) c.mDone = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.mDone = true; }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in mCoroutines.Where(c => c.mMethodName == methodName)) c.mDone = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in mCoroutines) c.mDone = true; }

        public void Invoke(string methodName, float time) { mInvokes.Add(new Engine.Invocation(methodName, Time.time + time, -1)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            mInvokes.Add(new Engine.Invocation(methodName, Time.time + time, repeatRate));
        }
        public void CancelInvoke() { mInvokes.Clear(); }
        public void CancelInvoke(string methodName) { mInvokes.RemoveAll(i => i.mMethod == methodName); }
        public bool IsInvoking() { return mInvokes.Count > 0; }
        public bool IsInvoking(string methodName) { return mInvokes.Any(i => i.mMethod == methodName); }
    }
}
