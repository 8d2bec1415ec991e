// Stand-in for NGUI's EventDelegate: a callback, given as a delegate or as a target MonoBehaviour and method name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    public bool oneShot;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }

    public bool Execute()
    {
        if (mCallback != null)
        {
            if (mCallback.Target is UnityEngine.Object o && !o) return false;
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        MethodInfo m = null;
        // Only parameterless methods are found here, unlike NGUI's EventDelegate, which can also
        // call a method that takes parameters.
        for (Type t = mTarget.GetType(); t != null && m == null; t = t.BaseType)
            m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        if (m == null) { Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()"); return false; }
        m.Invoke(mTarget, null);
        return true;
    }

    bool Same(EventDelegate o) =>
        o != null && (mCallback != null ? mCallback.Equals(o.mCallback) : o.mCallback == null && mTarget == o.mTarget && mMethodName == o.mMethodName);

    // Runs each delegate once; one-shot delegates are removed after running (the list may change while it runs).
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            i++;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback) { oneShot = oneShot };
        EventDelegate existing = list.Find(d => del.Same(d));
        if (existing != null) return existing;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot = false)
    {
        if (list == null || ev == null || list.Exists(d => ev.Same(d))) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }
}
