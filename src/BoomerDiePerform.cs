/*
 * Handles a boomer zombie's death. Its ragdoll bodies stay kinematic until it explodes. The
 * explosion hides the upper part, hands the skeleton to physics, stops the animator and can spawn
 * a timed meat particle effect. Three master notifications trigger it: the end of an attack
 * animation (explode, report death, self-destruct), a hit that leaves HP at zero or below, and
 * dying on init, which explodes without particles. The alreadyPerformExplode flag stops later hits
 * from exploding it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZMCConst;

public class BoomerDiePerform : MonoBehaviour
{
    public Transform masterTF;
    public Transform skeletonTF;
    public GameObject upperPart;

    public GameObject meatExploParticle;
    public Transform fxPosMarkerTF;
    public Animator animator;

    List<Rigidbody> listRidForRagdoll;

    private bool alreadyPerformExplode;
    // Start is called before the first frame update
    void Start()
    {
        // The bodies are collected once and made kinematic, so the animator drives the bones until
        // PerformExplode releases them.
        listRidForRagdoll = new List<Rigidbody>(skeletonTF.GetComponentsInChildren<Rigidbody>());
        foreach (var rid in listRidForRagdoll)
        {
            rid.isKinematic = true;
        }
        
        Req.Ins.RegisterNotify(masterTF.gameObject, GameEvent.OnGetHit.ToString(), OnGetHit);
        Req.Ins.RegisterNotify(masterTF.gameObject, GameEvent.OnZombieDieOnInit.ToString(), OnZombieDieOnInit);
        
        Req.Ins.RegisterNotify(masterTF.gameObject, GameEvent.OnAnimEvent.ToString(), OnAnimEvent);
    }

    object OnAnimEvent(object[] data)
    {
        var evt = Parser.GetZombieAnimatorEvt(data);
        if (evt == "OnFinishAtk")
        {
            //trigger explode, then die
            PerformExplode(true);
            
            Evt.Ins.Fire(GameEvent.OnZombieDie.ToString(), masterTF);
            // After the global death event, the master itself is told to self-destruct.
            Req.Ins.Notify(masterTF.gameObject, GameEvent.OnSeftDestruct.ToString());
        }

        return null;
    }

    object OnZombieDieOnInit(object[] data)
    {
        // Dying on init gives the ragdoll but no meat effect and no death event.
        PerformExplode(false);
        return null;
    }
    
    object OnGetHit(object[] data)
    {
        if (alreadyPerformExplode)
        {
            return null;
        }
        
        //check own HP
        int ownHP = (int)Req.Ins.Get(GameEvent.AskForHP.ToString(), masterTF);
        if (ownHP <= 0)
        {
            PerformExplode(true);
            Evt.Ins.Fire(GameEvent.OnZombieDie.ToString(), masterTF);
        }
        
        return null;
    }

    void PerformExplode(bool fxMeat)
    {
        alreadyPerformExplode = true;
        
        upperPart.SetActive(false);
        
        foreach (var rid in listRidForRagdoll)
        {
            rid.isKinematic = false;
        }

        animator.enabled = false;
        
        if (fxMeat)
        {
            var parSys = Instantiate(meatExploParticle).GetComponent<ParticleSystem>();
            parSys.transform.position = fxPosMarkerTF.position;

            // The effect is removed after its main duration. For example, a 2 s system is
            // destroyed 2 s after it spawns.
            parSys.gameObject.AddComponent<Timer>().SetTimerAction(parSys.main.duration, () =>
            {
                Destroy(parSys.gameObject);
            });
        }
    }

    IEnumerator WaitForSec(float duration, System.Action onFinish)
    {
        yield return new WaitForSeconds(duration);
        onFinish();
    }
}
