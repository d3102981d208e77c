using UnityEngine;

public class BillBoardSprite : MonoBehaviour
{
    public Transform MyCameraTransform;
    Transform MyTransform;

	// Use this for initialization
	void Start ()
	{
        MyTransform = transform;	
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
        // if my camera null: find camera
        if (MyCameraTransform == null)
        {
            // This lookup repeats every LateUpdate until a camera is found.
            MyCameraTransform = (Transform)Req.Ins.Get(ZMCConst.GameEvent.AskForTPSCameraTransform.ToString());
        }

        // if still null => exit
        if (MyCameraTransform == null)
            return;


        // Copying the camera forward makes all sprites face the same way. LookAt turns each one
        // toward the camera's position instead.
        if (alignNotLook)
        {
            MyTransform.forward = MyCameraTransform.forward;
        }
        else
        {
            MyTransform.LookAt(MyCameraTransform, Vector3.up);
        }
	}



    public bool alignNotLook = true;
	 
}
