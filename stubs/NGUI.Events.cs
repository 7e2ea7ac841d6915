// Stand-in for NGUI (UI toolkit) click events and delegates: only the members the game calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The host sends "OnClick" to the tapped object; the listener answers with onClick(gameObject).
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        if (l == null) l = go.AddComponent<UIEventListener>();
        return l;
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    void OnClick() { EventDelegate.Execute(onClick); }
}

// A callback, or a method on a target found by name and called with the given parameters.
public class EventDelegate
{
    public delegate void Callback();

    public class Parameter
    {
        public object value;
        public Parameter(object value) { this.value = value; }
    }

    public Parameter[] parameters;
    readonly Callback mCallback;
    readonly MonoBehaviour mTarget;
    readonly MethodInfo mMethod;

    public EventDelegate(Callback call) { mCallback = call; parameters = new Parameter[0]; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        for (Type t = target != null ? target.GetType() : null; t != null && mMethod == null; t = t.BaseType)
            mMethod = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == methodName);
        if (mMethod == null) Debug.LogError("EventDelegate: no method " + methodName + " on " + target);
        parameters = new Parameter[mMethod != null ? mMethod.GetParameters().Length : 0];
    }

    public void Execute()
    {
        if (mCallback != null) { mCallback(); return; }
        if (mMethod == null || mTarget == null) return;
        ParameterInfo[] pi = mMethod.GetParameters();
        object[] args = new object[pi.Length];
        for (int i = 0; i < pi.Length; i++)
        {
            object v = parameters[i]?.value;
            Type pt = pi[i].ParameterType;
            if (v != null && !pt.IsInstanceOfType(v) && v is IConvertible) v = Convert.ChangeType(v, pt);
            args[i] = v;
        }
        mMethod.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    // Runs each delegate of a snapshot of the list, so callbacks may change the list.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d?.Execute();
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        foreach (EventDelegate d in list)
            if (d == del || (d.mCallback != null && d.mCallback == del.mCallback)) return;
        list.Add(del);
    }
}
