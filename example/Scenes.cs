// The host's part (stands in for the Unity scenes and prefabs): each builder makes the objects the code looks up or wires.
using System;
using UnityEngine;
using UnityEngine.UI;
using ZMCConst;

public static partial class Scenes
{
    /// <summary>
    /// Each of these gets a child of BasicView named after its type. The child is wired and hidden.
    /// </summary>
    static readonly Type[] viewTypes = {
        typeof(InventoryView), typeof(CharacterView), typeof(StorageView), typeof(ProductionView),
        typeof(FinalizeView), typeof(VehicleView)
    };

    /// <summary>
    /// Builders only run when their scene loads. Prefabs and the collision matrix, by contrast, are
    /// set up here, before any scene is loaded.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene(Const.SCENENAME_BOOTSTRAP, Bootstrap);
        EngineHost.RegisterScene(Const.SCENENAME_PLAYERHOME, PlayerHome);
        // These three scenes have empty builders, so loading one of them creates no objects.
        EngineHost.RegisterScene(Const.SCENENAME_WORLDMAP, () => { });
        EngineHost.RegisterScene(Const.SCENENAME_CONFIG, () => { });
        EngineHost.RegisterScene("Forest", () => { });
        // The land-object prefabs are made active here at the origin, so their scripts wake during
        // registration, before Bootstrap loads.
        Prefabs();
        LayerCollisions();
    }

    /// <summary>
    /// The game's controllers and the MasterCanvas with its views; both live on through scene loads.
    /// </summary>
    static void Bootstrap()
    {
        // GlobalController and MasterCanvas survive scene loads, so loading Bootstrap a second
        // time would duplicate them. The found object stops that.
        if (GameObject.Find("GlobalController") != null) return;
        GameObject game = Build.Root("GlobalController", typeof(GlobalController), typeof(InventoryCrl), typeof(ResLoader));
        UnityEngine.Object.DontDestroyOnLoad(game);

        GameObject canvas = Build.Root("MasterCanvas", typeof(RectTransform));
        // The tag lets the canvas be found by tag rather than by reference.
        canvas.tag = "MasterCanvas";
        UnityEngine.Object.DontDestroyOnLoad(canvas);
        SoundPlayer sound = Build.Wire(Build.Child(canvas, "SoundPlayer", typeof(SoundPlayer)).GetComponent<SoundPlayer>());
        sound.clickSound = AudioClip.Create("click", 0.2f);
        sound.ambient = AudioClip.Create("ambient", 30f);
        sound.bg = AudioClip.Create("bg", 60f);
        Build.Child(canvas, "ChangeSceneCrl", typeof(ChangeSceneCrl));
        Build.Wire(Build.Child(canvas, "Notice", typeof(Notice)).GetComponent<Notice>());
        BasicView basic = Build.Wire(Build.Child(canvas, "BasicView", typeof(BasicView)).GetComponent<BasicView>());
        foreach (Type t in viewTypes)
        {
            // Deactivating each view's own object keeps it hidden when its ancestors become active
            // later.
            Build.Wire(Build.Child(basic, t.Name, t).GetComponent(t)).gameObject.SetActive(false);
        }
        basic.gameObject.SetActive(false);
        StoreView store = Build.Wire(Build.Child(canvas, "StoreView", typeof(StoreView)).GetComponent<StoreView>());
        // One child per StoreTab name goes under tabContainer, which Wire has already created.
        foreach (string tab in Enum.GetNames(typeof(StoreTab))) Build.Child(store.tabContainer, tab);
        store.gameObject.SetActive(false);
        Cheater cheater = Build.Wire(Build.Child(canvas, "Cheater", typeof(Cheater)).GetComponent<Cheater>());
        // cheatTF exists only because Wire made it as a child on the line before.
        cheater.cheatTF.gameObject.SetActive(false);
        Build.Wire(Build.Child(canvas, "MDebug", typeof(MDebug)).GetComponent<MDebug>()).gameObject.SetActive(false);
        BluePrintView(canvas.transform);
        BuildView(canvas.transform);
        AchievementView(canvas.transform);

        // The controllers activate before the canvas, so their Awake runs before any of the
        // canvas's scripts wake.
        game.SetActive(true);
        canvas.SetActive(true);
    }

    /// <summary>
    /// The home map: land, the player with the TPS camera, the HUD and the land objects.
    /// </summary>
    static void PlayerHome()
    {
        // Land, ground, player, camera and HUD are all built inactive and wake together at the
        // end, once every reference between them is set.
        GameObject land = Build.Root("Land", typeof(LandCrl), typeof(LandView), typeof(LandBuilder));
        LandBuilder builder = land.GetComponent<LandBuilder>();
        builder.topViewCam = Build.Child(land, "TopViewCam");
        builder.topViewCam.transform.position = new Vector3(0, 20, 0);
        // A pitch of 90 degrees turns the camera's forward vector from (0, 0, 1) to (0, -1, 0), so
        // it looks straight down from 20 units up.
        builder.topViewCam.transform.rotation = Quaternion.Euler(90, 0, 0);
        // It starts off, so the TPS camera is the only active view.
        builder.topViewCam.SetActive(false);

        GameObject ground = Build.Root("Ground", typeof(BoxCollider));
        // A 1-unit-tall box centred at y = -0.5 puts its top face at y = 0, where every land
        // object is placed.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.GetComponent<BoxCollider>().size = new Vector3(200, 1, 200);

        GameObject player = Build.Root("MainPlayer", typeof(Rigidbody), typeof(CapsuleCollider), typeof(MainPlayerCrl),
            typeof(CharacterStat), typeof(ColliderDelegate));
        player.tag = "MainAvatar";
        // The collider points at its own object, so anything it hits resolves to the player
        // itself.
        player.GetComponent<ColliderDelegate>().masterTF = player.transform;
        MainPlayerCrl playerCrl = player.GetComponent<MainPlayerCrl>();
        playerCrl.movementRid = player.GetComponent<Rigidbody>();
        GameObject avatar = Build.Child(player, "Avatar", typeof(Animator), typeof(MainPlayerAvatar));
        avatar.GetComponent<MainPlayerAvatar>().masterTF = player.transform;
        avatar.GetComponent<MainPlayerAvatar>().animator = avatar.GetComponent<Animator>();
        avatar.GetComponent<MainPlayerAvatar>().weaponHolder = Build.Child(avatar, "WeaponHolder").transform;
        playerCrl.avatarTF = avatar.transform;
        // The detector turns with the avatar, its ray at knee height above the ground.
        var detector = Build.Child(avatar, "Detector", typeof(TransformDetector)).GetComponent<TransformDetector>();
        // This is relative to the avatar, so the ray follows the avatar's turning.
        detector.transform.localPosition = new Vector3(0, 0.5f, 0);
        detector.detectLen = 2f;
        // Every layer except Ignore Raycast is included. That keeps the ray from hitting turret
        // attack bounds, which sit on that layer.
        detector.detectLayer = ~LayerMask.GetMask("Ignore Raycast");
        Speaker speaker = Build.Child(player, "Speaker", typeof(Speaker)).GetComponent<Speaker>();
        speaker.listSoundName = new System.Collections.Generic.List<string>();
        speaker.listSoundAudio = new System.Collections.Generic.List<AudioSource>();
        // One AudioSource is made for each weapon that has a shoot sound. The two lists stay
        // paired by index: name i plays source i. Weapons with an empty sound name add nothing.
        foreach (WeaponCfg gun in Config.GetListConfig<WeaponCfg>().Values)
        {
            if (string.IsNullOrEmpty(gun.shootSoundName)) continue;
            AudioSource source = speaker.gameObject.AddComponent<AudioSource>();
            source.clip = AudioClip.Create(gun.shootSoundName, 0.5f);
            speaker.listSoundName.Add(gun.shootSoundName);
            speaker.listSoundAudio.Add(source);
        }

        GameObject cam = Build.Root("TPSCamera", typeof(TPSCamera));
        cam.tag = "TPSCamera";
        TPSCamera tpsCam = cam.GetComponent<TPSCamera>();
        tpsCam.offset = new Vector3(0.5f, 1.5f, 4f);
        tpsCam.target = player.transform;
        // The player controller and LandCrl both hold the camera's transform, set here before
        // either wakes.
        playerCrl.crlCam = cam.transform;

        LandCrl landCrl = land.GetComponent<LandCrl>();
        landCrl.mainCharTF = player.transform;
        landCrl.tpsCamTF = cam.transform;

        GameObject hud = Hud();
        // Each LandObject call activates its object at once, so these wake before the land,
        // player, camera and HUD activated below.
        LandObject(ObjID.Tree, new Vector3(0, 0, 10));
        LandObject(ObjID.Rock, new Vector3(5, 0, 10));
        LandObject(ObjID.LootBox, new Vector3(-5, 0, 10));
        LandObject(ObjID.Branch, new Vector3(-10, 0, 10));
        LandObject(ObjID.LockedCrate, new Vector3(10, 0, 10));
        LandObject(ObjID.WallFrame, new Vector3(-15, 0, 10));
        LandObject(ObjID.Truck, new Vector3(15, 0, 10));
        // A null parent makes this a scene root. Because it is made by Child rather than Root, it
        // is active at once.
        GameObject boundary = Build.Child((Transform)null, "Boundary", typeof(BoxCollider), typeof(TriggerNotice));
        boundary.transform.position = new Vector3(0, 0, 60);
        // The box spans x from -50 to 50 and z from 59 to 61.
        boundary.GetComponent<BoxCollider>().size = new Vector3(100, 10, 2);
        boundary.GetComponent<BoxCollider>().isTrigger = true;
        boundary.GetComponent<TriggerNotice>().masterTF = boundary.transform;

        // The activation order is the order in which the scripts' Awake runs: ground, land,
        // player, camera, HUD.
        ground.SetActive(true);
        land.SetActive(true);
        player.SetActive(true);
        cam.SetActive(true);
        hud.SetActive(true);
    }

    /// <summary>
    /// A land object as the map holds it: its controller, a collider pointing at it.
    /// </summary>
    public static GameObject LandObject(ObjID id, Vector3 position)
    {
        // Built inactive, so the components added below are all set before the object wakes at the
        // end.
        GameObject go = Build.Root(id.ToString(), typeof(BoxCollider), typeof(ColliderDelegate));
        // Rubble gets Rubble, Turret gets TurretAI, and every other ID gets the plain LandObjCrl.
        go.AddComponent(id == ObjID.Rubble ? typeof(Rubble) : id == ObjID.Turret ? typeof(TurretAI) : typeof(LandObjCrl));
        go.GetComponent<LandObjCrl>().objID = id;
        go.GetComponent<ColliderDelegate>().masterTF = go.transform;
        // Each land object has the same 2-unit cube collider.
        go.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        go.transform.position = position;
        // Only trees, rocks and branches get a harvest sound and a deplete sound.
        if (id == ObjID.Tree || id == ObjID.Rock || id == ObjID.Branch)
        {
            SoundGroup sounds = go.AddComponent<SoundGroup>();
            sounds.masterTF = go.transform;
            sounds.listSound = new System.Collections.Generic.List<SoundGroup.SoundPlayBack>();
            foreach (ReqID sound in new[] { ReqID.PlayMine_HarvestSound, ReqID.PlayMine_DepleteSound })
            {
                SoundFx fx = Build.Child(go, sound.ToString(), typeof(AudioSource), typeof(SoundFx)).GetComponent<SoundFx>();
                fx.audioSource = fx.GetComponent<AudioSource>();
                fx.audioSource.clip = AudioClip.Create(sound.ToString(), 1f);
                // refName is the ReqID's name, so each sound is found by that string.
                sounds.listSound.Add(new SoundGroup.SoundPlayBack { soundFx = fx, refName = sound.ToString() });
            }
        }
        if (id == ObjID.Turret)
        {
            TurretAI turret = go.GetComponent<TurretAI>();
            var avatar = Build.Wire(Build.Child(go, "Avatar", typeof(BasicTurretAvatar)).GetComponent<BasicTurretAvatar>());
            // gunFireFx already has an audioSource because Wire's default depth of 2 also wires
            // the components it creates one level down.
            avatar.gunFireFx.audioSource.clip = AudioClip.Create("GunFire", 0.3f);
            turret.avatar = avatar;
            GameObject bound = Build.Child(go, "AtkBound", typeof(SphereCollider), typeof(ColliderTriggerDispatcher));
            bound.GetComponent<SphereCollider>().radius = 15f;
            bound.GetComponent<SphereCollider>().isTrigger = true;
            bound.layer = AtkBoundLayer;
            turret.triggerDispatcher = bound.GetComponent<ColliderTriggerDispatcher>();
            // Trigger hits on the bound are forwarded to the turret's own transform.
            turret.triggerDispatcher.parentListener = go.transform;
        }
        go.SetActive(true);
        return go;
    }
}
