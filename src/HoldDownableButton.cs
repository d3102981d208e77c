using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch area that tells a short press (tap), a press held for holdDownTime (hold-down), a drag
/// (each pointer delta) and the release apart. A press that was held or dragged is not a tap.
/// </summary>
public class HoldDownableButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    /// <summary>
    /// Seconds a press must last before the hold-down actions run, once per press.
    /// </summary>
    public float holdDownTime = 0.2f;
    /// <summary>
    /// Pixels the pointer may travel and still count as a tap.
    /// </summary>
    public float tapMoveLimit = 10f;

    List<Action<PointerEventData>> listDragAction = new List<Action<PointerEventData>>();
    List<Action<PointerEventData>> listHoldDownAction = new List<Action<PointerEventData>>();
    List<Action<PointerEventData>> listReleaseAction = new List<Action<PointerEventData>>();
    Action<Vector2> tapAction;

    bool isPressed;
    bool isHeldDown;
    bool isDragged;
    float pressedTime;
    Vector2 downPosition;
    PointerEventData pressEvent;

    public void AddDragAction(Action<PointerEventData> action)
    {
        listDragAction.Add(action);
    }

    public void AddHoldDownAction(Action<PointerEventData> action)
    {
        listHoldDownAction.Add(action);
    }

    public void AddReleaseAction(Action<PointerEventData> action)
    {
        listReleaseAction.Add(action);
    }

    /// <summary>
    /// Only one tap action is kept; it receives the screen position of the release.
    /// </summary>
    public void SetTapAction(Action<Vector2> action)
    {
        tapAction = action;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
        isHeldDown = false;
        isDragged = false;
        pressedTime = 0;
        downPosition = eventData.position;
        pressEvent = eventData;
    }

    void Update()
    {
        if (!isPressed || isHeldDown)
        {
            return;
        }
        pressedTime += Time.deltaTime;
        if (pressedTime >= holdDownTime)
        {
            isHeldDown = true;
            foreach (var action in listHoldDownAction)
            {
                action(pressEvent);
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isPressed && (eventData.position - downPosition).magnitude > tapMoveLimit)
        {
            isDragged = true;
        }
        foreach (var action in listDragAction)
        {
            action(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isPressed)
        {
            return;
        }
        isPressed = false;
        if (!isHeldDown && !isDragged && tapAction != null)
        {
            tapAction(eventData.position);
        }
        foreach (var action in listReleaseAction)
        {
            action(eventData);
        }
    }

    /// <summary>
    /// A press cut short by hiding the button ends without tap or release.
    /// </summary>
    void OnDisable()
    {
        isPressed = false;
    }
}
