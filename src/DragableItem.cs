/*
 * A base UI component that forwards Unity pointer events to registered callbacks. Drag,
 * pointer-enter and pointer-up each keep their own list. Every handler in a list runs in
 * registration order and receives this item and the event data. The public model field lets
 * callbacks reach whatever object the item represents.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragableItem : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerEnterHandler, IPointerDownHandler {
    public object model;

    Vector2 firstDownPosition;

    int offsetX = (int) (Screen.width * 2f / 100);
    int offsetY = (int) (Screen.height * 2f / 100);
    List<System.Action<DragableItem, PointerEventData>> listDragAction = new List<System.Action<DragableItem, PointerEventData>> ();
    List<System.Action<DragableItem, PointerEventData>> listPointerUpActions = new List<System.Action<DragableItem, PointerEventData>> ();
    List<System.Action<DragableItem, PointerEventData>> listPointerEnterAction = new List<System.Action<DragableItem, PointerEventData>> ();

    /// <summary>
    /// Handlers run in the order they were added. A handler that adds to or removes from this list
    /// during the loop makes the foreach throw.
    /// </summary>
    public void OnDrag (PointerEventData eventData) {
        foreach (System.Action<DragableItem, PointerEventData> action in listDragAction) {
            action (this, eventData);
        }
    }
    public void OnPointerEnter (PointerEventData eventData) {
        foreach (System.Action<DragableItem, PointerEventData> action in listPointerEnterAction) {
            action (this, eventData);
        }
    }
    public void OnPointerUp (PointerEventData eventData) {
        foreach (System.Action<DragableItem, PointerEventData> action in listPointerUpActions) {
            action (this, eventData);
        }
    }
    public void AddDragAction (System.Action<DragableItem, PointerEventData> action) {
        listDragAction.Add (action);
    }
    public void AddPointerEnterAction (System.Action<DragableItem, PointerEventData> action) {
        listPointerEnterAction.Add (action);
    }
    public void AddPointerUpAction (System.Action<DragableItem, PointerEventData> action) {
        listPointerUpActions.Add (action);
    }
    public void ClearAction () {
        listDragAction.Clear ();
        listPointerEnterAction.Clear ();
        listPointerUpActions.Clear ();
    }
    /// <summary>
    /// Searches the drag list, then the enter list, then the up list, and removes only the first
    /// matching delegate. The immediate return keeps the foreach from continuing over a list it has
    /// just changed. A delegate registered for several events, or added twice, needs one call per
    /// registration.
    /// </summary>
    public void RemoveAction (System.Action<DragableItem, PointerEventData> action) {
        foreach (System.Action<DragableItem, PointerEventData> ac in listDragAction) {
            if (ac == action) {
                listDragAction.Remove (ac);
                return;
            }
        }
        foreach (System.Action<DragableItem, PointerEventData> ac in listPointerEnterAction) {
            if (ac == action) {
                listPointerEnterAction.Remove (ac);
                return;
            }
        }
        foreach (System.Action<DragableItem, PointerEventData> ac in listPointerUpActions) {
            if (ac == action) {
                listPointerUpActions.Remove (ac);
                return;
            }
        }
    }

    /// <summary>
    /// The empty handler still matters: Unity sends pointer-up to the object that accepted
    /// pointer-down, so without IPointerDownHandler OnPointerUp would not fire here.
    /// </summary>
    public void OnPointerDown (PointerEventData eventData) {

    }
}
