using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions later on the frame loop: next frame, or after some seconds. Its host object is
/// made on demand through AutoGenManagers and survives scene loads.
/// </summary>
public class Invoker : MonoBehaviour
{
    class Pending
    {
        public Delegate act;
        public Coroutine routine;
    }

    List<Pending> listPending = new List<Pending>();

    public static void invokeLaterFrame(Action act)
    {
        AutoGenManagers<Invoker>.Ins.Schedule(act, -1);
    }

    public static void invoke(Action act, float sec)
    {
        AutoGenManagers<Invoker>.Ins.Schedule(act, sec);
    }

    /// <summary>
    /// Cancels every pending call of that action.
    /// </summary>
    public static void Remove(Action<object> act)
    {
        Invoker invoker = AutoGenManagers<Invoker>.Ins;
        foreach (Pending p in invoker.listPending.FindAll(p => p.act.Equals(act)))
        {
            if (p.routine != null)
            {
                invoker.StopCoroutine(p.routine);
            }
            invoker.listPending.Remove(p);
        }
    }

    void Schedule(Action act, float sec)
    {
        Pending p = new Pending();
        p.act = act;
        listPending.Add(p);
        p.routine = StartCoroutine(Run(p, sec));
    }

    IEnumerator Run(Pending p, float sec)
    {
        if (sec < 0)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(sec);
        }
        listPending.Remove(p);
        ((Action)p.act)();
    }
}
