/*
 * Carries a message ID together with an untyped argument array.
 */
using UnityEngine;

public class Msg
{
    public ZMCConst.MsgID msgID;
    public object[] data;

    /// <summary>
    /// With params, a call that passes no data gets an empty array, not null.
    /// </summary>
    public Msg(ZMCConst.MsgID msgID, params object[] data){
        this.msgID = msgID;
        this.data = data;
    }
}
