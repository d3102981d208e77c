/*
 * Forwards trigger enter and exit events from this collider to an ICollideEventListener on
 * parentListener, unless collisions are disabled or Utils.IsParent holds for the other collider.
 */
using UnityEngine;

public class ColliderTriggerDispatcher : MonoBehaviour
{
    public Transform parentListener;
    [HideInInspector]
    public bool isEnableCollide = true;

    ICollideEventListener cachedListener;
    protected bool tryFindingListener;


    /// <summary>
    /// Looks up the listener only once; a listener added to parentListener later is never found,
    /// and a missing one stays null so events are dropped.
    /// </summary>
    protected ICollideEventListener CachedListener
    {
        get
        {
            if (!tryFindingListener)
            {
                tryFindingListener = true;
                cachedListener = parentListener.GetComponent<ICollideEventListener>();
            }
            return cachedListener;
        }
    }


    void OnTriggerEnter(Collider other)
    {
        if(!isEnableCollide)
        {
            return;
        }
        if (Utils.IsParent(transform, other.transform))
        {
            return;
        }
        if (CachedListener != null)
        {
            CachedListener.OnCollideEnter(other, transform);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!isEnableCollide)
        {
            return;
        }
        if (Utils.IsParent(transform, other.transform))
        {
            return;
        }
        if (CachedListener != null)
        {
            CachedListener.OnCollideExit(other, transform);
        }
    }


}
