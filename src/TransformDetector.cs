/*
 * While enabled, casts a ray forward every 0.2 s, up to detectLen against detectLayer. It reports
 * what it sees globally and to the hit collider's master: a hit is sent with its RaycastHit, and
 * losing a hit sends null. Disabling stops the loop, and enabling starts a fresh one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

public class TransformDetector : MonoBehaviour
{
    public LayerMask detectLayer;
    
    public float detectLen = 3f;

    private Collider lastColliderHit;

    private void OnEnable()
    {
        // The scan starts on each enable and stops on disable.
        StartCoroutine(StartDetect());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator StartDetect()
    {
        while (true)
        {
            yield return new WaitForSeconds(.2f);
            RaycastHit rayCastHit;
            // While something stays in view, it is reported again on every tick, not just once.
            if (Physics.Raycast(transform.position, transform.forward, out rayCastHit,
                detectLen, detectLayer))
            {
                if (lastColliderHit != null)
                {
                    // When the hit moves straight to another object, the lost one gets a null
                    // notice before the new one is reported, so the global event ends on the new hit.
                    if (!Utils.CheckForSameGO(rayCastHit.collider.transform, lastColliderHit.transform))
                    {
                        FireEvtForThatGameObj(lastColliderHit.transform, null);
                        Evt.Ins.Fire(ZMCConst.GameEvent.OnDetectedTransform.ToString(), null);
                    }
                }

                FireEvtForThatGameObj(rayCastHit.collider.transform, rayCastHit);
                Evt.Ins.Fire(ZMCConst.GameEvent.OnDetectedTransform.ToString(), rayCastHit);

                lastColliderHit = rayCastHit.collider;
            } 
            else if (lastColliderHit != null)
            {
                if (lastColliderHit != null)
                {
                    FireEvtForThatGameObj(lastColliderHit.transform, null);
                    lastColliderHit = null;
                }
                Evt.Ins.Fire(ZMCConst.GameEvent.OnDetectedTransform.ToString(), null);
            } 
        }
    }
    
    private void FireEvtForThatGameObj(Transform subTF, object data)
    { 
        // Colliders with no master are reported only through the global event.
        var masterTF = GameUtil.Ins.GetMasterTF(subTF);
        if (masterTF != null)
        {
            Req.Ins.Notify(masterTF.gameObject, ZMCConst.GameEvent.OnMasterTFDectected.ToString(), data);
        }
    }
}
