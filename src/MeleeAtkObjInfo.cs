/*
 * Pairs the transform that caused a melee attack with the collider it hit.
 */
using UnityEngine;

public class MeleeAtkObjInfo
{
    public Transform causer;
    public Collider hitCollider;

    public MeleeAtkObjInfo(Transform causer, Collider hitCollider){
        this.causer = causer;
        this.hitCollider = hitCollider;
    }
}
