/*
 * Drives the main character through the HUD: joystick, W key, drag-to-orbit, the pose button and
 * the attack button. The tests check distances moved, melee and gun damage, camera pitch limits
 * and the camera's answers to requests. Small helpers wrap the repeated steps: placing a zombie in
 * the camera ray, reading its saved HP, holding attack across simulated time, equipping a fresh
 * item and firing a drag. Every test starts with Boot, and the positions assume the scene layout
 * given above.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZMCConst;

// Player control and camera, in the PlayerHome scene: the camera stands 4 m behind the
// player at 1.5 m, looking along +z; zombies stand 0.5 m to the right, in its ray.
public class PlayerTests : GameTest
{
    /// <summary>
    /// Read from LandCrl on every access, so it returns the character created by the current test's
    /// Boot.
    /// </summary>
    static Transform Player { get { return LandCrl.Ins.mainCharTF; } }

    static GameObject Zombie(float z)
    {
        return Scenes.Zombie(new Vector3(0.5f, 0, z));
    }

    /// <summary>
    /// HP comes from the zombie's base save, found through LandView, not from a component on the
    /// object.
    /// </summary>
    static int HP(GameObject go)
    {
        return SavePropUtil.Ins.GetHP(LandView.Ins.GetBaseSaveOnLand(go));
    }

    /// <summary>
    /// Presses the attack button for the given seconds, then releases it.
    /// </summary>
    static void HoldAtk(float sec)
    {
        // The same event object goes to both down and up; it is built with no EventSystem.
        var e = new PointerEventData(null);
        TPSView.Ins.btnAtk.OnPointerDown(e);
        EngineHost.Run(sec);
        TPSView.Ins.btnAtk.OnPointerUp(e);
    }

    static void Equip(ObjID id)
    {
        InventoryCrl inv = InventoryCrl.Ins;
        inv.AddToInventory(GameUtil.Ins.CreateEmptyBS(id), 1);
        // Swaps the new item's first slot with the main weapon slot, so the weapon slot's previous
        // content moves to where the item was added.
        inv.Swap(inv.GetListSlot(id)[0], inv.GetMainWeaponSlot());
    }

    static void Drag(float x, float y)
    {
        Evt.Ins.Fire(GameEvent.Input_DragOrientation.ToString(), new Vector2(x, y));
    }

    [Fact]
    public void JoystickAndKeysMoveRelativeToCameraPoseTogglesFistHitsAndDeathStopsInput()
    {
        Boot();
        TPSView.Ins.joyStick.Move(new Vector2(0.3f, 0.5f));
        EngineHost.Run(1f);
        TPSView.Ins.joyStick.Move(Vector2.zero);
        float z = Player.position.z;
        Assert.InRange(z, 4.4f, 4.6f);
        // A 1 s push of (0.3, 0.5) ends about 4.5 m along z, with x unchanged to 2 decimals.
        Assert.Equal(0f, Player.position.x, 2);

        // A quarter-screen drag turns the camera 90 degrees: forward is now +x. The ready pose walks at 2.
        Drag(Screen.width / 2f, 0);
        EngineHost.Step(0.1f);
        Assert.False(TPSView.Ins.btnChangePose.transform.GetChild(0).gameObject.activeSelf);
        TPSView.Ins.btnChangePose.button.onClick.Invoke();
        // The pose button shows its first child while the ready pose is on.
        Assert.True(TPSView.Ins.btnChangePose.transform.GetChild(0).gameObject.activeSelf);
        EngineHost.SetKey(KeyCode.W, true);
        EngineHost.Run(1f);
        EngineHost.SetKey(KeyCode.W, false);
        EngineHost.Step(0.1f);
        // 1 s of W at the ready-pose speed of 2 ends near x = 2, with z unchanged.
        Assert.InRange(Player.position.x, 1.9f, 2.1f);
        Assert.Equal(z, Player.position.z, 2);

        Player.position = Vector3.zero;
        Drag(-Screen.width / 2f, 0);
        GameObject zombie = Zombie(1f);
        HoldAtk(0.3f);
        EngineHost.Run(1f);
        // After the turn back to +z, a 0.3 s fist swing at the zombie 1 m ahead takes 5 HP, 100 to
        // 95.
        Assert.Equal(95, HP(zombie));

        // After the death notification, the joystick fires no AvatarStartPerformMove, and neither
        // moving nor attacking has any effect.
        Req.Ins.Notify(Player.gameObject, GameEvent.OnMainPlayerDie.ToString(), (Action)null);
        var moves = new List<object>();
        Evt.Ins.AutoRegister(GameEvent.AvatarStartPerformMove.ToString(), moves.Add, new GameObject("Listener"));
        TPSView.Ins.joyStick.Move(Vector2.up);
        Assert.Empty(moves);
        HoldAtk(0.3f);
        EngineHost.Run(1f);
        Assert.Equal(Vector3.zero, Player.position);
        Assert.Equal(95, HP(zombie));
    }

    [Fact]
    public void MeleeHitsOnlyWithinTheWeaponsRangeAndAMissBlinksTheCrossHair()
    {
        Boot();
        GameObject zombie = Zombie(2f);
        TPSView.Ins.btnChangePose.button.onClick.Invoke();
        HoldAtk(0.3f);
        EngineHost.Run(1f);
        // At 2 m the fist misses: HP stays 100 and the crosshair turns a colour other than white.
        Assert.Equal(100, HP(zombie));
        Assert.NotEqual(Color.white, TPSView.Ins.crossHair.color);

        Equip(ObjID.StoneSpear);
        HoldAtk(0.3f);
        EngineHost.Run(1f);
        // The spear reaches 2 m and takes 15 HP.
        Assert.Equal(85, HP(zombie));
    }

    [Fact]
    public void GunFiresAtItsRateWhileTheTriggerIsHeld()
    {
        Boot();
        GameObject zombie = Zombie(1f);
        Equip(ObjID.Pistol);
        var shots = new List<object>();
        Evt.Ins.AutoRegister(GameEvent.OnMainPlayerFire.ToString(), shots.Add, zombie);
        HoldAtk(0.3f);
        // A 0.3 s hold fires no shot yet.
        Assert.Empty(shots);
        HoldAtk(0.2f + 1.1f);
        EngineHost.Run(1f);
        Assert.Equal(3, shots.Count);
        Assert.Equal(100 - 3 * 25, HP(zombie));
        // A 1.5 s hold plus 1 s gives three shots of 25 each, leaving 25 HP; the three shots leave
        // the pistol's duration at 97.
        Assert.Equal(97, SavePropUtil.Ins.GetItemDuration(InventoryCrl.Ins.GetMainWeaponSlot().ContentSave));
    }

    [Fact]
    public void DragOrbitsTheCameraWithPitchClampedAndItAnswersRaycastAndTransformRequests()
    {
        Boot();
        Transform cam = LandCrl.Ins.tpsCamTF;
        GameObject billboard = Build.Child((Transform)null, "Billboard", typeof(BillBoardSprite));
        Drag(Screen.width / 2f, 0);
        EngineHost.Step(0.1f);
        // Half a screen width turns the camera 90 degrees, so standing 4 m behind now puts it at x
        // = -4.
        Assert.Equal(-4f, cam.position.x, 2);
        // The billboard faces the same way as the camera, within 1e-4.
        Assert.True((cam.forward - billboard.transform.forward).magnitude < 1e-4f);

        // Pitch stops at 65 degrees either way: the camera 4 m behind rises or sinks 4 sin 65 from 1.5 m.
        Drag(-Screen.width / 2f, Screen.height * 10f);
        EngineHost.Step(0.1f);
        // A drag far past the limit clamps at 65 degrees; a positive y drag lowers the camera by 4
        // sin 65 = 3.6252 m.
        Assert.Equal(1.5f - 3.6252f, cam.position.y, 3);
        Drag(0, -Screen.height * 10f);
        EngineHost.Step(0.1f);
        Assert.Equal(1.5f + 3.6252f, cam.position.y, 3);

        Assert.Same(cam, Req.Ins.Get(GameEvent.AskForTPSCameraTransform.ToString()));
        // Pitches the camera back from its upper limit toward level before the zombie is placed in
        // its ray.
        Drag(0, Screen.height * (65f / 180f));
        EngineHost.Step(0.1f);
        GameObject zombie = Zombie(1f);
        var res = (object[])Req.Ins.Get(GameEvent.GetRayCastHit.ToString(), Player, LayerMask.GetMask(Const.LAYERNAME_ZOMBIE));
        Assert.Same(zombie.GetComponent<Collider>(), ((RaycastHit)res[0]).collider);
        // The answer is an object array with the RaycastHit first; for the zombie's own transform,
        // even against all layers, the answer is null.
        Assert.Null(Req.Ins.Get(GameEvent.GetRayCastHit.ToString(), zombie.transform, ~0));
    }
}
