/*
 * A third-person orbit camera around a target. Drag input from Req's Input_DragOrientation
 * notification adds to a yaw angle and a clamped pitch. Each Update rebuilds the camera's position
 * and look point from that angle and the offset. The camera also answers Req requests for its
 * transform and for a raycast along its forward axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TagFrenzy;

public class TPSCamera : MonoBehaviour {
    public Vector3 offset;
    public Transform target;

    Vector3 flatYCamSwing;
    Vector3 originalCamRight;
    Vector2 accumAngle = Vector2.zero;

    bool isLockSwing;

    public float rotSpeed = 50;
    public float pitchLimit = 65;

    public float lookSensitive = 1;
    void Start () {
        // flatYCamSwing is the offset with y removed and z mirrored, used as the orbit vector.
        // originalCamRight keeps x and y to shift the look point sideways, and height comes back
        // unrotated from offset.y. For example, offset (1,2,3) gives (1,0,-3) and (1,2,0).
        flatYCamSwing = offset;
        flatYCamSwing.z = -offset.z;
        flatYCamSwing.y = 0;

        originalCamRight = offset;
        originalCamRight.z = 0;

        Req.Ins.RegisterNotify (this.gameObject, ZMCConst.GameEvent.Input_DragOrientation.ToString (), OnReceiveOrientationInput);
        Req.Ins.RegisterHandle (ZMCConst.GameEvent.GetRayCastHit.ToString (), OnGetRayCastHit, this.gameObject);
        Req.Ins.RegisterHandle (ZMCConst.GameEvent.AskForTPSCameraTransform.ToString (), OnAskForTPSCameraTransform, this.gameObject);

        UpdateCamPosNLook ();
        if (target == null) {
            // With no target assigned, the camera takes the first object tagged MainAvatar; the
            // first frame is positioned before this, so it is skipped.
            target = MultiTag.FindGameObjectsWithTags (Tags.MainAvatar, TagMatch.Or) [0].transform;
        }
    }

    object OnAskForTPSCameraTransform (object [] data) {
        return this.transform;
    }

    /// <summary>
    /// Returns null unless data[0] is this camera's target. Otherwise it casts up to 100 units
    /// along the view direction on the given layer mask and returns the hit, empty if nothing is
    /// struck, together with the ray.
    /// </summary>
    object OnGetRayCastHit (object [] data) {
        Transform target = data [0] as Transform;
        int layerMask = (int) data [1];
        if (!Utils.CheckForSameGO (target, this.target)) {
            return null;
        }


        Debug.DrawLine (this.transform.position, this.transform.position + this.transform.forward * 100, Color.red, 1f);
        RaycastHit rayHit;
        Physics.Raycast (this.transform.position, this.transform.forward, out rayHit, 100, layerMask);

        return new object [] { rayHit, new Ray (this.transform.position, this.transform.forward) };
    }

    object OnLockCamSwing (object [] data) {
        isLockSwing = (bool) data [0];
        return null;
    }

    object OnReceiveOrientationInput (object [] data) {
        if (isLockSwing) { return null; }
        Vector2 dragDelta = Vector2.zero;
        object pressDat = data [0];
        if (pressDat is Vector2) {
            dragDelta = ((Vector2) pressDat);
        } else {
            PointerEventData eventData = pressDat as PointerEventData;
            dragDelta = eventData.delta;

        }
        // Drag deltas become degrees as a fraction of the screen size times 180. For example, 960
        // px across a 1920 px screen is 90 degrees of yaw at sensitivity 1. Pitch is clamped to
        // ±pitchLimit; yaw is not.
        Vector2 angle = new Vector2 (dragDelta.x / Screen.width * 180, dragDelta.y / Screen.height * 180) * lookSensitive;
        accumAngle += angle;
        accumAngle.y = Mathf.Clamp (accumAngle.y, -pitchLimit, pitchLimit);
        return null;
    }

    void Update () {
        UpdateCamPosNLook ();
    }
    void UpdateCamPosNLook () {
        if (target == null) {
            return;
        }
        // Pitch is negated, so dragging up tilts the orbit vector downward about x before yaw
        // turns it about y.
        Vector3 rotatedOffset = Quaternion.Euler (-accumAngle.y, accumAngle.x, 0) * flatYCamSwing;
        this.transform.position = target.position + rotatedOffset + Vector3.up * offset.y;

        Vector3 rotatedRight = Quaternion.AngleAxis (accumAngle.x, Vector3.up) * originalCamRight;

        this.transform.LookAt (target.position + rotatedRight);
    }
}
