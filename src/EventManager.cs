/*
 * Static string-keyed messaging: fire calls every listener of a name synchronously,
 * registerIfNotRegister adds listeners and replays data pooled by an earlier fire, and Request
 * calls the one responder registered under a name and casts its reply. All state is static, so it
 * is shared by every caller for the whole run.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventManager
{
    static Dictionary<string, List<System.Action<object>>> listEventListener = new Dictionary<string, List<System.Action<object>>>();
    static Dictionary<string, System.Func<object, object>> eventResponders = new Dictionary<string, System.Func<object, object>>();
    static Dictionary<string, object> eventPool = new Dictionary<string, object>();

    public static void fire(string eventName, object data = null, bool storeInPool = false)
    {
        List<System.Action<object>> listeners = null;
        // An unknown name gets an empty list, so GetEventCount also counts names that were fired
        // but never listened to.
        if (!listEventListener.ContainsKey(eventName))
        {
            listeners = new List<System.Action<object>>();
            listEventListener.Add(eventName, listeners);
        }
        else
        {
            listeners = listEventListener[eventName];
        }

        // A listener that adds or removes a listener of the same name during this loop changes the
        // list, and the enumeration throws InvalidOperationException.
        foreach (var listener in listeners)
        {
            listener(data);
        }

        if (storeInPool)
        {
            // Pooling the same name again before a listener consumes it keeps the latest value.
            eventPool[eventName] = data;
        }
    }


    public static void registerIfNotRegister(string eventType, System.Action<object> listener)
    {
        List<System.Action<object>> listeners = null;
        if (!listEventListener.ContainsKey(eventType))
        {
            listeners = new List<System.Action<object>>();
            listEventListener.Add(eventType, listeners);
        }
        else
        {
            listeners = listEventListener[eventType];
        }

        // Delegates compare by target and method, so registering the same instance method twice
        // keeps a single entry.
        if (listeners.Contains(listener))
            return;

        listeners.Add(listener);

        // Each listener registered while the entry is pooled captures it and is called later
        // through Invoker; the deferred call removes the entry, after which new listeners get
        // nothing.
        if (eventPool.ContainsKey(eventType))
        {
            var pooledData = eventPool[eventType];
            Invoker.invokeLaterFrame(() =>
            {
                listener(pooledData);
                eventPool.Remove(eventType);
            });
        }
    }

    #region move to new and use register 
    public static void removeListener(string eventType, System.Action<object> actionToRemove)
    {
        if (!listEventListener.ContainsKey(eventType))
        {
            Debug.LogError("can not remove event " + eventType);
            return;
        }

        // remove listener, list got 1 more listerner with same effect -> need clean
        listEventListener[eventType].Remove(actionToRemove);
    }
    #endregion
    #region for debug

    internal static int GetEventCount()
    {
        return listEventListener.Count;
    }

    #endregion

    #region request

    /// <summary>
    /// Request the specified eventName, no registered => default value
    /// </summary>
    /// <param name="eventName">Event name.</param>
    public static T Request<T>(string eventName, object data=null)
    {
        if(!eventResponders.ContainsKey(eventName))
        {
            Debug.LogError("Request " + eventName + " does not have responder");
            return default(T);
        }

        // The reply is cast to T, so a boxed int requested as long throws InvalidCastException.
        return (T)eventResponders[eventName](data);
    }

    /// <summary>
    /// Registers the response
    /// </summary>
    /// <param name="eventName">Event name.</param>
    /// <param name="responsFunc">Respons func.</param>
    public static void RegisterResponse(string eventName, System.Func<object, object> responsFunc)
    {
        // One responder per name: a second registration is logged and ignored, so call
        // RemoveResponse first to replace it.
        if(eventResponders.ContainsKey(eventName))
        {
            Debug.LogError("Request " + eventName + " already have responders");
            return;
        }

        eventResponders.Add(eventName, responsFunc);
    }

    public static void RemoveResponse(string eventName)
    {
        eventResponders.Remove(eventName);
    }

    #endregion
}
