// The host's part (stands in for the Unity prefabs): a multi-barrel turret and a boomer zombie holding the parts
// its prefab carries (no zombie AI here: what it would do is driven through the notifications the parts register).
using UnityEngine;
using ZMCConst;

public static partial class Scenes
{
    static readonly int AtkBoundLayer = LayerMask.NameToLayer("Ignore Raycast");

    /// <summary>
    /// The project's layer collision matrix: a turret's attack bound meets zombies only.
    /// </summary>
    static void LayerCollisions()
    {
        for (int layer = 0; layer < 32; layer++)
        {
            if (layer != LayerMask.NameToLayer(Const.LAYERNAME_ZOMBIE)) Physics.IgnoreLayerCollision(AtkBoundLayer, layer);
        }
    }

    /// <summary>
    /// A turret placed on the land as LandBuilder places one; with barrels > 1 its avatar is the
    /// CommonTurretAvatar firing them in turn.
    /// </summary>
    public static TurretAI PlaceTurret(Vector3 position, int barrels)
    {
        GameObject go = LandObject(ObjID.Turret, position);
        TurretAI turret = go.GetComponent<TurretAI>();
        if (barrels > 1)
        {
            Object.Destroy(turret.avatar.gameObject);
            var avatar = Build.Wire(Build.Child(go, "CommonAvatar", typeof(CommonTurretAvatar)).GetComponent<CommonTurretAvatar>());
            avatar.gunFireFx.audioSource.clip = AudioClip.Create("GunFire", 0.3f);
            avatar.listGunGroup = new[] { Build.Child(avatar, "GunGroup").transform };
            avatar.listBarrels = new Transform[barrels];
            avatar.listMuzzle = new Muzzle[barrels];
            avatar.bulletLineRenderer = new BulletLineRenderer[barrels];
            for (int i = 0; i < barrels; i++)
            {
                GameObject barrel = Build.Child(avatar.listGunGroup[0], "Barrel" + i, typeof(Muzzle), typeof(BulletLineRenderer));
                avatar.listBarrels[i] = barrel.transform;
                avatar.listMuzzle[i] = barrel.GetComponent<Muzzle>();
                avatar.bulletLineRenderer[i] = barrel.GetComponent<BulletLineRenderer>();
            }
            turret.avatar = avatar;
        }
        LandView.Ins.NotifyLandObjCrl(go, GameUtil.Ins.CreateEmptyBS(ObjID.Turret));
        return turret;
    }

    /// <summary>
    /// A boomer on the Zombie layer, its HP kept in a save on the land: a body collider pointing at
    /// the master, an avatar with the animator and the zombie parts, a skeleton of ragdoll bones,
    /// the meat burst prefab and the minimap marker.
    /// </summary>
    public static GameObject Zombie(Vector3 position)
    {
        GameObject go = Build.Root("Zombie", typeof(BoxCollider), typeof(ColliderDelegate));
        go.layer = LayerMask.NameToLayer(Const.LAYERNAME_ZOMBIE);
        go.GetComponent<ColliderDelegate>().masterTF = go.transform;
        go.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        go.GetComponent<BoxCollider>().center = Vector3.up;
        go.transform.position = position;
        GameObject avatar = Build.Child(go, "Avatar", typeof(Animator), typeof(AIRootMotion), typeof(AtkPerform), typeof(BloodRenderer),
            typeof(BoomerDiePerform), typeof(BoomerCustomLogic), typeof(ZombieAnimEvtFwd));
        // The model's own animation events go to its listener, not to the parts' OnAnimEvent handlers.
        Build.Child(avatar, "Model", typeof(AnimEventListener));
        Animator animator = avatar.GetComponent<Animator>();
        foreach (var part in avatar.GetComponents<MonoBehaviour>())
        {
            part.GetType().GetField("masterTF")?.SetValue(part, go.transform);
            part.GetType().GetField("animator")?.SetValue(part, animator);
        }
        BoomerDiePerform die = avatar.GetComponent<BoomerDiePerform>();
        die.skeletonTF = Build.Child(avatar, "Skeleton").transform;
        foreach (string bone in new[] { "Hips", "Spine", "Head" }) Build.Child(die.skeletonTF, bone, typeof(Rigidbody));
        die.upperPart = Build.Child(avatar, "UpperPart");
        die.fxPosMarkerTF = Build.Child(avatar, "FxPos").transform;
        die.meatExploParticle = EngineHost.CreatePrefab("MeatExplo");
        ParticleSystem.MainModule burst = die.meatExploParticle.AddComponent<ParticleSystem>().main;
        burst.duration = 2f;
        ShowOnMiniMap marker = go.AddComponent<ShowOnMiniMap>();
        marker.spriteToShow = EngineHost.CreatePrefab("ZombieIcon");
        marker.spriteToShow.AddComponent<RectTransform>();
        marker.spriteToShow.AddComponent<UnityEngine.UI.Image>();
        go.SetActive(true);
        LandView.Ins.NotifyLandObjCrl(go, GameUtil.Ins.CreateEmptyBS(ObjID.Zombie));
        return go;
    }
}
