/*
 * Re-fires animation events through EventManager with this GameObject attached, so listeners can
 * tell senders apart.
 */
using UnityEngine;

public class AnimEventListener : MonoBehaviour
{

    public class CallBackData
    {
        public GameObject senderGO;
        public string eventName;
    }

    void OnAnimEvent(string animEvtName)
    {
        var data = new CallBackData();
        data.senderGO = gameObject;
        data.eventName = animEvtName;
        EventManager.fire(ZMCConst.GameEvent.OnAnimEvent.ToString(), data);
    }


}
