using UnityEngine;

/// <summary>
/// One bullet hit: the damage it carries, who shot it, what the ray struck and the ray itself.
/// </summary>
public class BulletHitObjInfo
{
    public int dmg;
    public Transform shooterTF;
    public RaycastHit hit;
    public Ray ray;

    public BulletHitObjInfo(int dmg, Transform shooterTF, RaycastHit hit, Ray ray)
    {
        this.dmg = dmg;
        this.shooterTF = shooterTF;
        this.hit = hit;
        this.ray = ray;
    }
}
