/*
 * Runs the registered callbacks in order when this component is destroyed; an exception in one
 * skips the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyCB : MonoBehaviour
{
    protected List<System.Action> listActionOnDestroy = new List<System.Action>();
    public void AddOnDestroyCB(System.Action cb)
    {
        listActionOnDestroy.Add(cb);
    }

    void OnDestroy()
    {
        foreach (var act in listActionOnDestroy)
        {
            act();
        }
    }
}
