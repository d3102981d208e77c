using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pans the top-view build camera over the ground with the pointer delta, so the ground follows
/// the finger. While a zoom is under way (PrepareZoom until OnEndZoom) or zoom is driven from
/// outside (isOverrideZoom), drags do not pan.
/// </summary>
public class WorldDrag : MonoBehaviour
{
    /// <summary>
    /// World units moved per pixel of drag.
    /// </summary>
    public float dragSpeed = 0.05f;
    [HideInInspector]
    public bool isOverrideZoom;

    bool isZooming;
    Vector3 zoomScreenPos;

    public void OnDrag(PointerEventData eventData)
    {
        if (isZooming || isOverrideZoom)
        {
            return;
        }
        Transform camTF = LandBuilder.Ins.topViewCam.transform;
        // The camera's right and the ground direction ahead of it, both kept flat.
        Vector3 right = camTF.TransformDirection(Vector3.right);
        right.y = 0;
        right = right.normalized;
        Vector3 ahead = Vector3.Cross(right, Vector3.up);
        camTF.position = camTF.position - (right * eventData.delta.x + ahead * eventData.delta.y) * dragSpeed;
    }

    /// <summary>
    /// Starts a zoom around the given screen point.
    /// </summary>
    public void PrepareZoom(Vector3 screenPos)
    {
        isZooming = true;
        zoomScreenPos = screenPos;
    }

    public void OnEndZoom()
    {
        isZooming = false;
    }
}
