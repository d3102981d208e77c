using UnityEngine;

/// <summary>
/// Receives the trigger enter and exit a ColliderTriggerDispatcher forwards; sender is the
/// dispatcher's own transform.
/// </summary>
public interface ICollideEventListener
{
    void OnCollideEnter(Collider other, Transform sender);
    void OnCollideExit(Collider other, Transform sender);
}
