// Stand-in for NGUI's EventDelegate: a callback (or a target script and method name) kept in the
// lists of NGUI components (onClick, onChange, onFinished, onSubmit) and run by Execute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot = false;

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCachedCallback;

    public EventDelegate(Callback call) { mCachedCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public bool isValid
    {
        get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    // Runs the callback, or the named method (any visibility, no parameter) on the target; a
    // method returning IEnumerator is started as a coroutine on the target.
    public bool Execute()
    {
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        // Only a method with no parameters is looked up, so a named method that takes arguments
        // makes Execute return false here, while NGUI's EventDelegate can pass stored parameters
        // to such a method.
        MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (m == null) return false;
        IEnumerator routine = m.Invoke(mTarget, null) as IEnumerator;
        if (routine != null) mTarget.StartCoroutine(routine);
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback)
            return mCachedCallback != null && mCachedCallback.Equals((Callback)obj);
        EventDelegate del = obj as EventDelegate;
        if (del == null) return false;
        if (mCachedCallback != null || del.mCachedCallback != null)
            return mCachedCallback != null && mCachedCallback.Equals(del.mCachedCallback);
        return mTarget == del.mTarget && mMethodName == del.mMethodName;
    }

    public override int GetHashCode() { return mCachedCallback != null ? mCachedCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }

    // Runs every delegate of the list; one-shot delegates are removed after they run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try
                {
                    del.Execute();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex.InnerException ?? ex);
                }
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        // A null list just gives null here; NGUI also logs a warning about adding a callback to a
        // null list.
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

}
