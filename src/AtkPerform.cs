using UnityEngine;
using ZMCConst;

public class AtkPerform : MonoBehaviour
{
    public Animator animator;
    
    public Transform masterTF;

    // Start is called before the first frame update
    void Start()
    {
        Req.Ins.RegisterNotify(masterTF.gameObject, GameEvent.OnZAIAtkTF.ToString(), OnZAIAtkTF);
    }

    object OnZAIAtkTF(object[] data)
    {
        Transform atkTF;
        Parser.GetZAIAtkTF(data, out atkTF);

        var p1 = atkTF.position;
        p1.y = masterTF.position.y;
        // Keeps only yaw, so the zombie does not pitch toward targets above or below it.
        masterTF.LookAt(p1); //look at the target with the same height level as master
        animator.SetTrigger("Atk");
        return null;
    }
}
