/*
 * Turns a hit on its master into a global blood-splatter effect request at the hit point.
 */
using UnityEngine;
using UnityEngine.Assertions;
using ZMCConst;

public class BloodRenderer : MonoBehaviour
{
    public Transform masterTF;
    
    // Start is called before the first frame update
    void Start()
    {
        Req.Ins.RegisterNotify(masterTF.gameObject, GameEvent.OnGetHit.ToString(), OnGetHit);

    }

    object OnGetHit(object[] data)
    {
        Vector3 hitPoint;
        // Only the hit point is read from the hit data.
        Parser.GetBeHitInfo(data, out hitPoint);
        Evt.Ins.Fire(GameEvent.OnFx_BloodSpatch.ToString(), hitPoint);
        return null;
    }
}
