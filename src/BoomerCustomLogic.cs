/*
 * Answers its master's approach-validity query. Approach is allowed only while layer 0 of the
 * animator is not in the Atk state.
 */
using UnityEngine;
using ZMCConst;

public class BoomerCustomLogic : MonoBehaviour
{
    public Transform masterTF;
    public Animator animator;

    private void Start()
    {
        Req.Ins.RegisterHandle(masterTF.gameObject, GameEvent.AIAskForApproachValid.ToString(), AIAskForApproachValid);
    }

    object AIAskForApproachValid(object[] data)
    {
        return !Utils.IsAnimatorInState(animator, "Atk", 0);
    }
}
