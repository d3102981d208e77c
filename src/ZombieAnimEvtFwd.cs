/*
 * Forwards an animation event's string to its master as an OnAnimEvent notification, which
 * BoomerDiePerform listens for.
 */
using UnityEngine;
using ZMCConst;

public class ZombieAnimEvtFwd : MonoBehaviour
{
    public Transform masterTF;

    public void OnAnimEvt(string par)
    {
        Req.Ins.Notify(masterTF.gameObject, GameEvent.OnAnimEvent.ToString(), par);
    }
}
