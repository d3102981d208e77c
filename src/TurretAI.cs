/*
 * Controls a turret's targeting and shooting. Collider triggers are enabled only after deployment,
 * and they add and remove masters in the in-range list. When there is no current target, the
 * nearest living one is chosen, the avatar aims at it, and Fire starts. Fire rechecks HP, raycasts
 * at a random shootable collider on the zombie layer, broadcasts the hit with damage from the
 * config, and schedules itself again after the attack rate. A target leaving range stops that loop
 * and hands off to the next nearest.
 */
using System.Collections.Generic;
using UnityEngine;


public class TurretAI : LandObjCrl, ICollideEventListener
{
    private int zombieLayerMask;
    public TurretAvatar avatar;
    public ColliderTriggerDispatcher triggerDispatcher;

    private List<Transform> listTargetInAtkBound = new List<Transform>();
    
    Transform currentTarget;

    protected override void Awake()
    {
        base.Awake();
        // The trigger stays off until OnDeployOnLand_ turns it on.
        triggerDispatcher.isEnableCollide = false;
    }

    private void Start()
    {
        // This is a single-bit mask. For example, layer 9 gives 512.
        zombieLayerMask = 1 << LayerMask.NameToLayer(ZMCConst.Const.LAYERNAME_ZOMBIE);
    }

    void Fire(object targetTF)
    {
        var target = (Transform)targetTF;
        
        int hp = (int)Req.Ins.Get(ZMCConst.GameEvent.AskForHP.ToString(), target);
        // A dead target gets no further shots or rescheduling. Instead the nearest living target
        // is chosen and aimed at.
        if (hp <= 0)
        {
            currentTarget = FindNewTarget();
            if (currentTarget != null)
            {
                avatar.AimToTarget(currentTarget, () =>
                {
                    Fire(currentTarget);
                });
            }

            return;
        }
        
        var listCol = CombatCrl.Ins.GetShootableColliders(target);
        // Random.Range with ints excludes the maximum, so any of the Count colliders can be
        // picked. It needs at least one collider.
        var idx = Random.Range(0, listCol.Count);
        var col = listCol[idx];

        // The avatar only gets the target's position for visuals. The actual hit comes from the
        // raycast below.
        avatar.PerformFire(target.position);

        RaycastHit rayCastHit;
        rayCastHit = new RaycastHit();
        var shootRay = avatar.GetRay(col);
        // The raycast result is not checked. When nothing is hit, the default rayCastHit is still
        // sent with the event.
        Physics.Raycast(shootRay, out rayCastHit, Mathf.Infinity, zombieLayerMask);
        
        var save = LandView.Ins.GetBaseSaveOnLand(gameObject);
        // Damage and attack rate come from the config for this turret's save on the land.
        var cfg = GameUtil.Ins.GetCfg<DmgCfg>(save);
        Evt.Ins.Fire(ZMCConst.GameEvent.OnBulletHitObj.ToString(),
            new BulletHitObjInfo(cfg.dmg, transform, rayCastHit, shootRay));
        
        // Keeps firing at this same target every atkRate seconds; the loop stops through the HP
        // check above, or when the target leaves.
        StartCoroutine(Utils.WaitFor(cfg.atkRate, () =>
        {
            Fire(target);
        }));
    }

    /// <summary>
    /// Compares squared distances and returns null for an empty list.
    /// </summary>
    public Collider GetNearesCollider(Vector3 point, List<Collider> listCol)
    {
        var nearestDist = float.MaxValue;
        Collider ret = null;

        foreach (var col in listCol)
        {
            var sqrDist = (point - col.transform.position).sqrMagnitude;
            if (sqrDist < nearestDist)
            {
                ret = col;
                nearestDist = sqrDist;
            }
        }

        return ret;
    }

    public override void OnDeployOnLand_()
    {
        triggerDispatcher.isEnableCollide = true;
    }

    public override void RenderDmg_(float howBad)
    {
        base.RenderDmg_(howBad);
        // A howBad of exactly 0 counts as dead and disables interaction; any other value enables
        // it.
        if (howBad == 0) //dead 
        {
            Req.Ins.Notify(gameObject, ZMCConst.GameEvent.EnableInteraction.ToString(), false);
        }
        else
        {
            Req.Ins.Notify(gameObject, ZMCConst.GameEvent.EnableInteraction.ToString(), true);
        }
    }

    public void OnCollideEnter(Collider other, Transform sender)
    {
        var gMasterTF = GameUtil.Ins.GetMasterTF(other.transform);
        // Duplicate masters are skipped, so re-entering does not add a second copy.
        AddToTargetInBound(gMasterTF);

        // An entering object only triggers targeting while the turret is idle.
        if (currentTarget == null)
        {
            currentTarget = FindNewTarget();
            if (currentTarget != null)
            {
                avatar.AimToTarget(currentTarget, () =>
                {
                    Fire(currentTarget);
                });
            }
        }
    }

    void AddToTargetInBound(Transform masterTFInBound)
    {
        if (!listTargetInAtkBound.Contains(masterTFInBound))
        {
            listTargetInAtkBound.Add(masterTFInBound);
        }
    }

    public void OnCollideExit(Collider other, Transform sender)
    {
        var gMasterTF = GameUtil.Ins.GetMasterTF(other.transform);

        if (listTargetInAtkBound.Count > 0)
        {
            //remove this if it's in list
            for (int i = listTargetInAtkBound.Count - 1; i >= 0; i--)
            {
                if (listTargetInAtkBound[i] == gMasterTF)
                {
                    listTargetInAtkBound.RemoveAt(i);
                }
            }
        }

        if (currentTarget == gMasterTF)
        {
            // stop firing at the one that left
            StopAllCoroutines();
            // StopAllCoroutines drops the pending WaitFor, so the old target gets no more shots.
            currentTarget = FindNewTarget();
            if (currentTarget != null)
            {
                avatar.AimToTarget(currentTarget, () =>
                {
                    Fire(currentTarget);
                });
            }
            else
            {
                //stop firing
                Invoker.Remove(Fire);
            }
        }
    }

    void InvalidateTarget(List<Transform> listTarget)
    {
        // Destroyed targets compare equal to null in Unity, so they are removed before their HP is
        // asked.
        listTarget.RemoveAll(item => item == null);
        
        if (listTarget.Count == 0)
        {
            return;
        }

        for (int i = listTarget.Count - 1; i >= 0; i--)
        {
            int hp = (int)Req.Ins.Get(ZMCConst.GameEvent.AskForHP.ToString(), listTarget[i]);
            if (hp <= 0)
            {
                listTarget.RemoveAt(i);
            }
        }
    }

    Transform FindNewTarget()
    {
        InvalidateTarget(listTargetInAtkBound);
        
        if (listTargetInAtkBound.Count == 0)
        {
            return null;
        }

        float nearestSqrDist = float.MaxValue;
        Transform ret = null;

        // Picks the nearest target by squared distance. For example, targets at 2 m and 3 m
        // compare 4 against 9, so the 2 m one wins.
        for (int i = listTargetInAtkBound.Count - 1; i >= 0; i--)
        {
            float sqrDist = (listTargetInAtkBound[i].position - transform.position).sqrMagnitude;
            if (sqrDist < nearestSqrDist)
            {
                nearestSqrDist = sqrDist;
                ret = listTargetInAtkBound[i];
            }
        }

        return ret;
    }

    void OnDestroy()
    {
        Invoker.Remove(Fire);
    }
}
