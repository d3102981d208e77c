using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-object bus. Handlers tied to a GameObject are dropped when it is destroyed, through
/// DestroyCB. Plain lazily created instance, not part of any scene.
/// </summary>
public class Evt
{

    class HandlerInfo
    {
        public GameObject handlerGO;
        public Action<object> handler;

        public HandlerInfo(GameObject handlerGO, Action<object> handler)
        {
            this.handlerGO = handlerGO;
            this.handler = handler;
        }
    }
    static Evt ins;

    Dictionary<string, List<HandlerInfo>> dicAutoEventHandlers = new Dictionary<string, List<HandlerInfo>>();
    Dictionary<string, object> dicCachedEvent = new Dictionary<string, object>();
    HashSet<string> setCacheClearAdded = new HashSet<string>();

    Dictionary<string, List<Action<object>>> dicOnceAction = new Dictionary<string, List<Action<object>>>();

    public static Evt Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new Evt();
            }
            return ins;
        }
    }

    /// <summary>
    /// Keeps only the latest parameter per name for later AutoRegister calls. Each sender adds one
    /// destroy callback per name, so destroying any sender that cached under this name clears the
    /// entry.
    /// </summary>
    public void FireCached(string evtName, object parameter, GameObject sender)
    {
        // replace cache if duplicate, dont add dictionary -> crash
        if (dicCachedEvent.ContainsKey(evtName))
        {
            dicCachedEvent[evtName] = parameter;
        }
        else
        {
            dicCachedEvent.Add(evtName, parameter);
        }
        // check  cached event key exist in the map, add sender destroy callback
        var cacheClear = sender.GetComponent<DestroyCB>();
        if (cacheClear == null)
        { 
            cacheClear = sender.AddComponent<DestroyCB>();
        }

        string clearKey = sender.GetInstanceID() + ":" + evtName;
        if (setCacheClearAdded.Add(clearKey))
        {
            cacheClear.AddOnDestroyCB(delegate() 
            {
                dicCachedEvent.Remove(evtName);
                setCacheClearAdded.Remove(clearKey);
            });
        }

        Fire(evtName, parameter);
    }

    /// <summary>
    /// Auto handlers run first, then once-actions. Handlers must not register for the same name
    /// during Fire, since the lists are being enumerated.
    /// </summary>
    public void Fire(string evtName, object parameter = null)
    {
        // handler
        List<HandlerInfo> lst;
        if (dicAutoEventHandlers.TryGetValue(evtName, out lst))
        {
            foreach (var item in lst)
            {
                item.handler(parameter);
            }
        }
        // run once action
        List<Action<object>> onceToRun = null;
        if (dicOnceAction.TryGetValue(evtName, out onceToRun))
        {
            // removed before running, so an action may register once-actions for the next fire
            dicOnceAction.Remove(evtName);
            foreach (var item in onceToRun)
            {
                item(parameter);
            }
        }

    }

    /// <summary>
    /// Several parameters reach the handlers as one object[].
    /// </summary>
    public void Fire(string evtName, object parameter, object parameter2, params object[] more)
    {
        var parameters = new List<object> { parameter, parameter2 };
        parameters.AddRange(more);
        Fire(evtName, parameters.ToArray());
    }

    public void AutoRegister(string evtName, Action<object> handler, GameObject register)
    {
        List<HandlerInfo> lst = null;
        if (!dicAutoEventHandlers.TryGetValue(evtName, out lst))
        {
            lst = new List<HandlerInfo>();
            dicAutoEventHandlers.Add(evtName, lst);
        }
        lst.Add(new HandlerInfo(register, handler));

        // register remove items  when sender destroy
        var clearCB = register.GetComponent<DestroyCB>();
        if (clearCB == null)
        {
            clearCB = register.AddComponent<DestroyCB>();
        }

        // One destroy callback is added per registration. Each removes one entry of this object
        // for this name, so an object registered twice loses both.
        clearCB.AddOnDestroyCB(() =>
        {
            // register destroyed, dont fire anymore
            List<HandlerInfo> registeredHandlers = null;
            if (dicAutoEventHandlers.TryGetValue(evtName, out registeredHandlers))
            {
                if (registeredHandlers.Count > 0)
                {
                    for (int i = registeredHandlers.Count - 1; i >= 0; --i)
                    {
                        if (registeredHandlers[i].handlerGO == register)
                        {
                            registeredHandlers.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
        });
        // check cache envet and run it if have 
        object cachedParameter = null;
        // A cached value is delivered synchronously, before this method returns.
        if (dicCachedEvent.TryGetValue(evtName, out cachedParameter))
        {
            handler(cachedParameter);
        }
    }

    /// <summary>
    /// Not tied to any object. The actions wait until the name next fires.
    /// </summary>
    public void RegisterOnce(string evtName, Action<object> act)
    {
        List<Action<object>> listOnce = null;
        if (!dicOnceAction.TryGetValue(evtName, out listOnce))
        {
            listOnce = new List<Action<object>>();
            dicOnceAction.Add(evtName, listOnce);
        }
        listOnce.Add(act);
    }


}
