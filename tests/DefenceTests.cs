/*
 * Drives turret targeting, the basic turret's aim and recoil, the boomer's attack and death,
 * bullet damage and minimap icons through the Req and Evt buses in a booted scene. HP reads a
 * zombie's current value through the AskForHP request, and Flashes reads the child count under
 * each barrel, which firing adds to. Time is advanced with EngineHost.Run and Step so aiming
 * delays, shot intervals and delayed destroys happen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZMCConst;

// Turret defence, zombie parts, minimap.
public class DefenceTests : GameTest
{
    static int HP(GameObject zombie)
    {
        return (int)Req.Ins.Get(GameEvent.AskForHP.ToString(), zombie.transform);
    }

    static int[] Flashes(CommonTurretAvatar avatar)
    {
        return System.Array.ConvertAll(avatar.listBarrels, b => b.childCount);
    }

    // Zombies enter a turret's trigger
    [Fact]
    public void TurretFiresByTurnOfBarrelAtTheNearestLivingZombieAndReplacesADeadOrLeavingOne()
    {
        Boot();
        // In range of the player and the tree too: only zombies are its targets.
        TurretAI turret = Scenes.PlaceTurret(new Vector3(0, 0, -5), 3);
        // Distances from the turret at (0,0,-5) are first 4, dead 2, near 6 and further 8; the
        // dead one is closest but has HP 0, so first is the target.
        var avatar = (CommonTurretAvatar)turret.avatar;
        GameObject first = Scenes.Zombie(new Vector3(0, 0, -1));
        GameObject dead = Scenes.Zombie(new Vector3(2, 0, -5));
        GameObject further = Scenes.Zombie(new Vector3(0, 0, -13));
        GameObject near = Scenes.Zombie(new Vector3(-6, 0, -5));
        BaseSave deadSave = LandView.Ins.GetBaseSaveOnLand(dead);
        SavePropUtil.Ins.GetHP(deadSave);
        SavePropUtil.Ins.SetHP(deadSave, 0);

        EngineHost.Step(0.1f);
        EngineHost.Run(1.2f);               // aimed for 1 s, then the first shot
        // Each hit takes 20 HP: 100 to 80, then 60 half a second later. Barrels fire in turn, so
        // the flash counts go 1,0,0 then 1,1,0.
        Assert.Equal(80, HP(first));
        Assert.Equal(new[] { 1, 0, 0 }, Flashes(avatar));
        EngineHost.Run(0.5f);
        Assert.Equal(60, HP(first));
        Assert.Equal(new[] { 1, 1, 0 }, Flashes(avatar));

        EngineHost.Run(1.6f);               // three more shots at 0.5 s
        // Three more hits of 20 take first from 60 to 0.
        Assert.Equal(0, HP(first));
        EngineHost.Run(1.6f);               // the dead one dropped, the nearest living one aimed at
        // With first dead and the HP-0 zombie skipped, near at 6 beats further at 8, and after a
        // new aim it takes one hit.
        Assert.Equal(80, HP(near));
        Assert.Equal(100, HP(further));

        // Moved to x = -40, near leaves the turret's reach; the turret re-aims at further, which
        // takes its first hit while near stays at 80.
        near.transform.position = new Vector3(-40, 0, -5);
        EngineHost.Step(0.1f);
        EngineHost.Run(1.2f);
        Assert.Equal(80, HP(further));
        Assert.Equal(80, HP(near));
    }

    // The example's turret prefab (single gun)
    [Fact]
    public void BasicTurretTurnsFlatTowardItsTargetKicksTheGunBackAndFlashes()
    {
        Boot();
        var avatar = (BasicTurretAvatar)Scenes.PlaceTurret(new Vector3(50, 0, -50), 1).avatar;
        GameObject zombie = Scenes.Zombie(new Vector3(53, 3, -46));
        EngineHost.Step(0.1f);
        EngineHost.Run(1.2f);
        Assert.Equal(80, HP(zombie));
        // From turret to zombie the offset is (3,3,4); with height dropped it is (3,0,4), length
        // 5, so the yaw part must face (0.6,0,0.8).
        Assert.True((avatar.yawPart.forward - new Vector3(0.6f, 0, 0.8f)).magnitude < 1e-3f);
        // Just after the shot the gun's local z must lie between -0.075 and -0.001, that is,
        // kicked back.
        Assert.InRange(avatar.gun.localPosition.z, -0.075f, -0.001f);
        Assert.Equal(1, avatar.gunMuzzle.transform.childCount);
        Assert.True(avatar.gunFireFx.audioSource.isPlaying);
    }

    // A boomer driven through the notifications its parts register
    [Fact]
    public void BoomerFacesItsTargetHoldsStillWhileAttackingAndExplodesAtAttackEndOrAtZeroHP()
    {
        Boot();
        var died = new List<object>();
        var blood = new List<object>();
        var animEvents = new List<AnimEventListener.CallBackData>();
        var listener = new GameObject("listener");
        Evt.Ins.AutoRegister(GameEvent.OnZombieDie.ToString(), died.Add, listener);
        Evt.Ins.AutoRegister(GameEvent.OnFx_BloodSpatch.ToString(), blood.Add, listener);
        EventManager.registerIfNotRegister(GameEvent.OnAnimEvent.ToString(), o => animEvents.Add((AnimEventListener.CallBackData)o));
        GameObject boomer = Scenes.Zombie(new Vector3(10, 0, -10));
        GameObject avatar = boomer.transform.Find("Avatar").gameObject;
        Animator animator = avatar.GetComponent<Animator>();
        BoomerDiePerform die = avatar.GetComponent<BoomerDiePerform>();
        EngineHost.Step(0.1f);
        Assert.NotNull(avatar.GetComponent<UnityEngine.AI.NavMeshAgent>());    // AIRootMotion's agent

        var target = new GameObject("target").transform;
        target.position = new Vector3(13, 5, -6);
        Req.Ins.Notify(boomer, GameEvent.OnZAIAtkTF.ToString(), target);
        // The target is (3,5,4) from the boomer; turning ignores height, so forward is
        // (0.6,0,0.8).
        Assert.True((boomer.transform.forward - new Vector3(0.6f, 0, 0.8f)).magnitude < 1e-4f);
        Assert.True(animator.GetBool("Atk"));
        // Approach stays valid while Atk is only requested and becomes invalid once the animator
        // is in the Atk state.
        Assert.True(Req.Ins.Get<bool>(boomer, GameEvent.AIAskForApproachValid.ToString()));
        animator.Play("Atk");
        Assert.False(Req.Ins.Get<bool>(boomer, GameEvent.AIAskForApproachValid.ToString()));

        GameObject model = avatar.GetComponentInChildren<AnimEventListener>().gameObject;
        // AnimEventListener forwards the message as GameEvent.OnAnimEvent carrying the model as
        // sender and the event name.
        model.SendMessage("OnAnimEvent", "Step");
        Assert.Equal(model, animEvents[0].senderGO);
        Assert.Equal("Step", animEvents[0].eventName);
        // OnFinishAtk makes the boomer explode: upper body hidden, animator stopped, skeleton
        // rigidbodies no longer kinematic, OnZombieDie fired once with its transform, and a
        // MeatExplo object spawned that is gone after about 2 s.
        avatar.SendMessage("OnAnimEvt", "OnFinishAtk");
        Assert.False(die.upperPart.activeSelf);
        Assert.False(animator.enabled);
        Assert.All(die.skeletonTF.GetComponentsInChildren<Rigidbody>(), r => Assert.False(r.isKinematic));
        Assert.Equal(new object[] { boomer.transform }, died);
        Assert.NotNull(GameObject.Find("MeatExplo(Clone)"));
        EngineHost.Run(2.1f);
        Assert.Null(GameObject.Find("MeatExplo(Clone)"));

        GameObject shot = Scenes.Zombie(new Vector3(-10, 0, -10));
        EngineHost.Step(0.1f);
        var ray = new Ray(new Vector3(-10, 0, -20), Vector3.forward);
        Assert.True(Physics.Raycast(ray, out RaycastHit hit, 100f, LayerMask.GetMask(Const.LAYERNAME_ZOMBIE)));
        // The first 60-damage hit only spatters blood at the hit point and leaves the zombie
        // alive; the second kills it, adding it to died and hiding its upper part.
        Evt.Ins.Fire(GameEvent.OnBulletHitObj.ToString(), new BulletHitObjInfo(60, target, hit, ray));
        Assert.Equal(new object[] { hit.point }, blood);
        Assert.Single(died);
        Evt.Ins.Fire(GameEvent.OnBulletHitObj.ToString(), new BulletHitObjInfo(60, target, hit, ray));
        Assert.Equal(2, blood.Count);
        Assert.Equal(new object[] { boomer.transform, shot.transform }, died);
        Assert.False(shot.transform.Find("Avatar/UpperPart").gameObject.activeSelf);
    }

    // Icons drawn on request
    [Fact]
    public void MinimapPlacesIconsAroundThePlayerCullsThoseOutsideGraysAndRemovesThem()
    {
        Boot();
        Transform player = LandCrl.Ins.mainCharTF;
        var icons = new List<RectTransform>();
        var zombies = new List<Transform>();
        Transform container = Object.FindObjectOfType<Minimap>().container;
        // Offsets are from the player; the third icon is registered as not cullable.
        foreach (var (offset, cullable) in new[] { (new Vector3(5, 0, 3), true), (new Vector3(-30, 0, 0), true), (new Vector3(0, 0, -30), false) })
        {
            GameObject zombie = Scenes.Zombie(player.position + offset);
            ShowOnMiniMap marker = zombie.GetComponent<ShowOnMiniMap>();
            Assert.Equal(true, Req.Ins.Get(GameEvent.ReqReturn_DrawToMinimap.ToString(), zombie.transform, marker.spriteToShow, marker.rotatable, cullable));
            icons.Add((RectTransform)container.GetChild(container.childCount - 1));
            zombies.Add(zombie.transform);
        }
        EngineHost.Step(0.1f);
        // Icons sit at 10 units per metre, world x to icon x and world z to icon y: (5,0,3) gives
        // (50,30) and (0,0,-30) gives (0,-300). The icon 30 m to the side is culled, while the
        // equally far one stays shown because it is not cullable.
        Assert.Equal(new Vector2(50, 30), icons[0].anchoredPosition);
        Assert.True(icons[0].gameObject.activeSelf);
        Assert.False(icons[1].gameObject.activeSelf);
        Assert.True(icons[2].gameObject.activeSelf);
        Assert.Equal(new Vector2(0, -300), icons[2].anchoredPosition);

        // Gray colours the icon in place; OnMinimapIconDestroy removes it after a step, leaving
        // two icons.
        Evt.Ins.Fire(GameEvent.DrawGrayIconOnMiniMap.ToString(), zombies[0]);
        Assert.Equal(Color.gray, icons[0].GetComponent<Image>().color);
        Evt.Ins.Fire(GameEvent.OnMinimapIconDestroy.ToString(), zombies[0]);
        EngineHost.Step(0.1f);
        Assert.Equal(2, container.childCount);
        Assert.True(icons[0] == null);
    }
}
