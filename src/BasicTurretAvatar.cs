/*
 * Drives a single-gun turret's visuals: each frame it yaws the base toward the shared aim point
 * and turns one screw, and each shot plays a sound, kicks the gun back and forth and flashes the
 * muzzle. Hit rays start at the gun.
 */
using UnityEngine;


public class BasicTurretAvatar : TurretAvatar
{
    public Transform yawPart;
    public Transform screw1, screw2;
    public Transform gun;

    public Transform targetScrew1, targetScrew2;
    public SoundFx gunFireFx;

    Vector3 gunLocPos;
    
    public BulletLineRenderer bulletRenderer;
    public Muzzle gunMuzzle;

    int moveGunIdx1, moveGunIdx2;
    
    // Start is called before the first frame update
    void Start()
    {
        // This is the rest position that every recoil starts from and returns to.
        gunLocPos = gun.localPosition;
    }

    public override void PerformFire(Vector3 bulletDestination)
    {
        gunFireFx.Play();

        // Cancelling both tweens and snapping back to rest lets a quick new shot interrupt a
        // running recoil without the offsets piling up.
        LeanTween.cancel(moveGunIdx1);
        LeanTween.cancel(moveGunIdx2);

        gun.localPosition = gunLocPos;
        // The recoil takes 0.25 s to move 0.075 units back, then 0.25 s to return. Both tween ids
        // are kept so that the next shot can cancel them.
        Vector3 newGunLocPos = gunLocPos - gun.InverseTransformDirection(gun.forward) * .075f;
        moveGunIdx1 = LeanTween.moveLocal(gun.gameObject, newGunLocPos, .25f).setOnComplete(() =>
        {
            moveGunIdx2 = LeanTween.moveLocal(gun.gameObject, gunLocPos, .25f).uniqueId;
        }).uniqueId;

        gunMuzzle.Render();
    }

    protected override void Update()
    {
        base.Update();
        yawPart.LookAt(localTarget);
        Vector3 newYawEulerAnge = yawPart.rotation.eulerAngles;
        // Zeroing pitch and roll leaves only yaw, so the base stays level even when the target is
        // above or below it.
        newYawEulerAnge.x = newYawEulerAnge.z = 0;
        yawPart.rotation = Quaternion.Euler(newYawEulerAnge);

        // Only one screw turns per frame: screw1 while targetScrew2 is below screw2, otherwise
        // screw2.
        if (targetScrew2.position.y < screw2.position.y)
        {
            screw1.LookAt(targetScrew1);
        }
        else
        {
            screw2.LookAt(targetScrew2);
        }
    }

    public override Ray GetRay(Collider shootCol)
    {
        var dir = (shootCol.transform.position - gun.position).normalized;
        
        return new Ray(gun.position, dir);
    }
}
