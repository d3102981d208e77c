/*
 * Drives a multi-barrel turret's visuals. Shots cycle through the barrels, and each shot plays a
 * sound, recoils that barrel, flashes its muzzle and draws a bullet line to the destination. Each
 * frame the base yaws toward the shared aim point, screws turn toward targets below them, and
 * every gun group points at the aim point. GetRay starts from the barrel of the latest shot, so it
 * depends on PerformFire having run.
 */
using UnityEngine;

public class CommonTurretAvatar : TurretAvatar
{
    public Transform yawPart;
    public Transform target1, target2;
    public Transform screw1, screw2;
    public SoundFx gunFireFx;

    public Transform[] listGunGroup;
    public Transform[] listBarrels;

    public Muzzle[] listMuzzle;

    public BulletLineRenderer[] bulletLineRenderer;

    Vector3[] listBarrelOriLocPos;

    /// <summary>
    /// Starts at -1 so the first shot increments it to barrel 0. GetRay reads it as set by the
    /// latest shot.
    /// </summary>
    int gunIdx = -1;

    // Start is called before the first frame update
    void Start()
    {
        // Rest positions are captured once so that every recoil returns to them.
        listBarrelOriLocPos = new Vector3[listBarrels.Length];
        for (int i = 0; i < listBarrels.Length; i++)
        {
            listBarrelOriLocPos[i] = listBarrels[i].localPosition;
        }
    }

    public override void PerformFire(Vector3 bulletDestination)
    {
        gunFireFx.Play();
        gunIdx++;
        gunIdx = Utils.GetWrapIndex(gunIdx, listBarrels.Length);

        MoveBarrel(gunIdx);
        // listMuzzle and bulletLineRenderer share this index, so each must be at least as long as
        // listBarrels.
        listMuzzle[gunIdx].Render();

        bulletLineRenderer[gunIdx].RenderBullet(bulletDestination, null);
    }

    protected void MoveBarrel(int idx)
    {
        var curBarrel = listBarrels[idx];

        // Cancelling this barrel's tweens and snapping it to rest lets a repeated shot on the same
        // barrel restart its recoil cleanly.
        LeanTween.cancel(curBarrel.gameObject);
        var oriPos = listBarrelOriLocPos[idx];

        curBarrel.localPosition = oriPos;
        // The barrel moves 0.075 units back over 0.25 s, then returns to rest over another 0.25 s.
        Vector3 newGunLocPos = oriPos -
                               curBarrel.InverseTransformDirection(curBarrel.forward) *
                               .075f;
        LeanTween.moveLocal(curBarrel.gameObject, newGunLocPos, .25f).setOnComplete(
            () =>
            {
                LeanTween.moveLocal(curBarrel.gameObject, oriPos, .25f);
            });
    }

    protected override void Update()
    {
        base.Update();
        yawPart.LookAt(localTarget);
        Vector3 newYawEulerAnge = yawPart.rotation.eulerAngles;
        newYawEulerAnge.x = newYawEulerAnge.z = 0;
        yawPart.rotation = Quaternion.Euler(newYawEulerAnge);


        // Each screw turns only while its target sits below it; with one target set, only target1
        // is used, and target1 must not be null here.
        if (target1 != null && target2 != null)
        {
            if (target1.position.y < screw1.position.y)
            {
                screw1.LookAt(target1);
            }
            if (target2.position.y < screw2.position.y)
            {
                screw2.LookAt(target2);
            }
        }
        else
        {
            if (target1.position.y < screw1.position.y)
            {
                screw1.LookAt(target1);
            }
        }


        // Each gun group aims at localTarget on its own, including pitch, unlike the yaw-only
        // base.
        foreach (var turretPart in listGunGroup)
        {
            turretPart.LookAt(localTarget);
            turretPart.LookAt(localTarget);
        }
    }

    public override Ray GetRay(Collider shootCol)
    {
        var dir = (shootCol.transform.position - listBarrels[gunIdx].position).normalized;
        return new Ray(listBarrels[gunIdx].position, dir);
    }
}
