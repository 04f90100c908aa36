// Stand-in for UnityEngine.MonoBehaviour (scripts: life-cycle messages found by name, coroutines,
// Invoke/InvokeRepeating/IsInvoking/CancelInvoke) and the yield instructions a coroutine can wait on:
// null (next frame), WaitForSeconds (scaled time), WaitForEndOfFrame, WaitForFixedUpdate, a
// Coroutine, a nested IEnumerator, or any object with a public bool isDone (AsyncOperation, WWW).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs script coroutines and delayed calls. StartCoroutine wraps an enumerator in a Coroutine,
    /// adds it to the owner's list and to the shared running list in Coroutines, then steps it at
    /// once to its first yield. Step records what that yield waits for; Coroutines.Run, called with
    /// a phase, resumes each coroutine whose wait is over. Stop marks a coroutine finished, takes
    /// it off both lists and steps the coroutines that were waiting on it. Invoke and
    /// InvokeRepeating queue a call with an absolute due time; Invokes.Run calls due methods
    /// through reflection, moves repeating ones on by their rate and drops cancelled ones.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_StartQueued;
        internal bool m_OnEnableCalled;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineInternal(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.FindMethod(GetType(), methodName, value, false);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)Messages.Invoke(this, method, value);
            return routine == null ? null : StartCoroutineInternal(routine, methodName);
        }

        internal Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            m_Coroutines.Add(c);
            Coroutines.Add(c);
            Coroutines.Step(c);
            return c;
        }

        // Stops the coroutines started by this name with StartCoroutine(string).
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
                if (c.m_MethodName == methodName) Coroutines.Stop(c);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && (object)routine.m_Owner == this) Coroutines.Stop(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) Coroutines.Stop(c);
        }

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f)
            {
                Debug.LogError("Invoke repeat rate has to be larger than 0.00001F)");
                return;
            }
            Invokes.Add(this, methodName, time, repeatRate);
        }

        public bool IsInvoking(string methodName) { return Invokes.Has(this, methodName); }

        public void CancelInvoke() { Invokes.Cancel(this, null); }

        public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }

        internal void Complete()
        {
            m_Progress = 1f;
            m_IsDone = true;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, FixedUpdate, Coroutine, Done }

        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Wait m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal object m_WaitObject;
        internal bool m_Finished;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }
    }

    // Runs coroutines: each is resumed in the phase of the frame its yield asks for.
    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static readonly Dictionary<Type, Func<object, bool>> s_IsDone = new Dictionary<Type, Func<object, bool>>();

        internal static void Add(Coroutine c) { s_Running.Add(c); }

        internal static void Clear() { s_Running.Clear(); }

        // Runs a coroutine until its next yield (nested enumerators run at once, as in Unity).
        internal static void Step(Coroutine c)
        {
            while (!c.m_Finished)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    Stop(c);
                    return;
                }
                if (c.m_Finished) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        Stop(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                c.m_WaitFrame = Time.frameCount;
                c.m_WaitObject = null;
                if (y == null)
                {
                    c.m_Wait = Coroutine.Wait.NextFrame;
                }
                else if (y is WaitForSeconds)
                {
                    c.m_Wait = Coroutine.Wait.Seconds;
                    c.m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c.m_Wait = Coroutine.Wait.EndOfFrame;
                }
                else if (y is WaitForFixedUpdate)
                {
                    c.m_Wait = Coroutine.Wait.FixedUpdate;
                }
                else if (y is Coroutine)
                {
                    Coroutine other = (Coroutine)y;
                    if (other.m_Finished) continue;
                    c.m_Wait = Coroutine.Wait.Coroutine;
                    other.m_Waiters.Add(c);
                }
                else if (y is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                else if (IsDoneGetter(y.GetType()) != null)
                {
                    c.m_Wait = Coroutine.Wait.Done;
                    c.m_WaitObject = y;
                }
                else
                {
                    // Anything else (a number, an asset...) waits one frame.
                    c.m_Wait = Coroutine.Wait.NextFrame;
                }
                return;
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (c.m_Finished) return;
            c.m_Finished = true;
            c.m_Stack.Clear();
            c.m_Owner.m_Coroutines.Remove(c);
            s_Running.Remove(c);
            foreach (Coroutine waiter in c.m_Waiters.ToArray())
            {
                if (!waiter.m_Finished && waiter.m_Wait == Coroutine.Wait.Coroutine)
                    Step(waiter);
            }
            c.m_Waiters.Clear();
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner.m_Coroutines.Count == 0) return;
            foreach (Coroutine c in owner.m_Coroutines.ToArray()) Stop(c);
        }

        // Resumes the coroutines waiting for this phase: NextFrame covers null, WaitForSeconds and
        // isDone objects (after Update); EndOfFrame and FixedUpdate their own phases.
        internal static void Run(Coroutine.Wait phase)
        {
            if (s_Running.Count == 0) return;
            Coroutine[] snapshot = s_Running.ToArray();
            int frame = Time.frameCount;
            foreach (Coroutine c in snapshot)
            {
                if (c.m_Finished) continue;
                bool ready;
                switch (c.m_Wait)
                {
                    case Coroutine.Wait.NextFrame:
                        ready = phase == Coroutine.Wait.NextFrame && frame > c.m_WaitFrame;
                        break;
                    case Coroutine.Wait.Seconds:
                        ready = phase == Coroutine.Wait.NextFrame && frame > c.m_WaitFrame && Time.time >= c.m_WaitUntil;
                        break;
                    case Coroutine.Wait.Done:
                        ready = phase == Coroutine.Wait.NextFrame && frame > c.m_WaitFrame && IsDone(c.m_WaitObject);
                        break;
                    case Coroutine.Wait.EndOfFrame:
                        ready = phase == Coroutine.Wait.EndOfFrame;
                        break;
                    case Coroutine.Wait.FixedUpdate:
                        ready = phase == Coroutine.Wait.FixedUpdate;
                        break;
                    default:
                        ready = false;
                        break;
                }
                if (ready) Step(c);
            }
        }

        static bool IsDone(object o)
        {
            try
            {
                return IsDoneGetter(o.GetType())(o);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return true;
            }
        }

        // A public bool isDone (property or field) on the yielded object's type, or null.
        static Func<object, bool> IsDoneGetter(Type type)
        {
            Func<object, bool> getter;
            if (s_IsDone.TryGetValue(type, out getter)) return getter;
            PropertyInfo p = type.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
            FieldInfo f = type.GetField("isDone", BindingFlags.Instance | BindingFlags.Public);
            if (p != null && p.PropertyType == typeof(bool) && p.CanRead) getter = o => (bool)p.GetValue(o);
            else if (f != null && f.FieldType == typeof(bool)) getter = o => (bool)f.GetValue(o);
            s_IsDone[type] = getter;
            return getter;
        }
    }

    // Calls queued with Invoke/InvokeRepeating, run after Update once their (scaled) time comes.
    internal static class Invokes
    {
        class Call
        {
            internal MonoBehaviour target;
            internal string methodName;
            internal float time;
            internal float repeatRate;
            internal bool cancelled;
        }

        static readonly List<Call> s_Calls = new List<Call>();

        internal static void Add(MonoBehaviour target, string methodName, float time, float repeatRate)
        {
            s_Calls.Add(new Call { target = target, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
        }

        internal static void Cancel(MonoBehaviour target, string methodName)
        {
            foreach (Call c in s_Calls)
                if ((object)c.target == target && (methodName == null || c.methodName == methodName)) c.cancelled = true;
            s_Calls.RemoveAll(c => c.cancelled);
        }

        internal static bool Has(MonoBehaviour target, string methodName)
        {
            return s_Calls.Exists(c => !c.cancelled && (object)c.target == target && c.methodName == methodName);
        }

        internal static void Clear() { s_Calls.Clear(); }

        internal static void Run()
        {
            if (s_Calls.Count == 0) return;
            foreach (Call c in s_Calls.ToArray())
            {
                int guard = 0;
                while (!c.cancelled && c.time <= Time.time && guard++ < 1000)
                {
                    if (c.target.m_Destroyed)
                    {
                        c.cancelled = true;
                        break;
                    }
                    if (c.repeatRate > 0f) c.time += c.repeatRate;
                    else c.cancelled = true;
                    MethodInfo m = Messages.FindMethod(c.target.GetType(), c.methodName, null, true);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + c.target.GetType().Name + "." + c.methodName + " couldn't be called.");
                        c.cancelled = true;
                        break;
                    }
                    Messages.Invoke(c.target, m, null);
                }
            }
            s_Calls.RemoveAll(c => c.cancelled);
        }
    }
}
