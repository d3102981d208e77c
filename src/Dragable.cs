/*
 * Passes each drag's pointer movement since the previous event, in screen pixels, to the action
 * set by SetActionOnDrag; with no action set, drags are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Dragable : Touchable, IDragHandler
{
    System.Action<Vector2> actionOnDrag;
    public void SetActionOnDrag(System.Action<Vector2> action)
    {
        actionOnDrag = action;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (actionOnDrag != null)
        {
            var deltaVec = new Vector2(
                eventData.delta.x
                , eventData.delta.y);

            actionOnDrag(deltaVec);
        }
    }
}
