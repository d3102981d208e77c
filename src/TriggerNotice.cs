/*
 * Broadcasts trigger enter and exit as a two-item array: this object's master, then the other
 * collider's master. Whatever GetMasterTF returns, null included, is passed on.
 */
using UnityEngine;

public class TriggerNotice : MonoBehaviour
{
    public Transform masterTF;

    private void OnTriggerEnter(Collider other)
    {
        Evt.Ins.Fire(ZMCConst.GameEvent.OnTriggerEnter.ToString(), new object[] { masterTF, GameUtil.Ins.GetMasterTF(other.transform) });
    }

    private void OnTriggerExit(Collider other)
    {
        Evt.Ins.Fire(ZMCConst.GameEvent.OnTriggerExit.ToString(), new object[] { masterTF, GameUtil.Ins.GetMasterTF(other.transform) });
    }
}
