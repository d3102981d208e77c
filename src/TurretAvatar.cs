/*
 * Base turret visuals, where localTarget is the aim point that subclasses point their parts at.
 * AimToTarget tweens that point to the target over 1 s and then calls back. After that, Update
 * keeps the point on the moving target. In the base class, firing does nothing and GetRay returns
 * a default ray.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class TurretAvatar : MonoBehaviour
{
    public Transform localTarget;

    protected Transform aimTarget;
    protected bool finishAim;

    public void AimToTarget(Transform target, Action onFinishAim = null)
    {
        aimTarget = target;
        // Until the tween finishes, Update leaves localTarget to the tween.
        finishAim = false;
        LeanTween.move(localTarget.gameObject, target.position, 1f).setOnComplete(() =>
        {
            finishAim = true;
            if (onFinishAim != null)
            {
                onFinishAim();
            }
        });
    }

    public virtual void PerformFire(Vector3 bulletDestination)
    {
    }

    protected virtual void Update()
    {
        if (aimTarget != null && finishAim)
        {
            localTarget.position = aimTarget.position;
        }
    }
    


    public virtual Ray GetRay(Collider shootCol)
    {
        return new Ray();
    }
}
