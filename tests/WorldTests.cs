/*
 * Boots the game and drives the world flow through HUD buttons, fired events, engine steps and
 * edits to PlayerSave values, checking the active scene, saved fields and the events heard. The
 * long test runs in order, and each step relies on the state the previous one left. Timers are set
 * relative to the cached net time, so the expected counts follow from Config intervals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZMCConst;

// World timers and travel, run by GlobalController.
public class WorldTests : GameTest
{
    static long Now { get { return GameUtil.Ins.GetCachedNetTime(); } }
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// Every event of these names heard, through scene loads.
    /// </summary>
    static List<object> Hear(params GameEvent[] names)
    {
        var heard = new List<object>();
        var ear = new GameObject("ear");
        // The ear is kept through scene loads, so registrations tied to it keep hearing after
        // travel. Each entry is the event name, a colon and the payload, so a null payload gives
        // just the name and a colon.
        UnityEngine.Object.DontDestroyOnLoad(ear);
        foreach (GameEvent name in names) Evt.Ins.AutoRegister(name.ToString(), o => heard.Add(name + ":" + o), ear);
        return heard;
    }

    [Fact]
    public void LeaveHomeByTheBoundaryTravelComeBackToAHordeDieAndRestart()
    {
        Boot();
        PlayerSave save = PlayerSave.Ins;
        var heard = Hear(GameEvent.OnPlayerLeaveForWorldMap, GameEvent.OnZombieOfflineAtk);
        TPSView hud = TPSView.Ins;
        int sp = save.GetSkillPoint();
        Utils.FindDeepChild(hud.btnAddResource.transform, "InputField").GetComponent<InputField>().text = "Wood";
        hud.btnAddResource.onClick.Invoke();
        Assert.Equal(1, InventoryCrl.Ins.GetCountFor(ObjID.Wood));
        hud.btnAddSP.AutoClick();
        save.GetMainPlayerSurvialStat().AddExp(ExpCfg.Ins.GetExpReq(2));
        // Skill points rise once through the button and again by the per-level grant, once the exp
        // needed for level 2 is given.
        Assert.Equal(sp + 1 + Config.skillPointAddPerLevel.Get<int>(), save.GetSkillPoint());

        // Walking into the boundary counts down on the HUD (stepping back stops it), then the world map loads.
        Transform player = LandCrl.Ins.mainCharTF;
        Vector3 boundary = GameObject.Find("Boundary").transform.position;
        player.position = boundary;
        // Two seconds at the boundary followed by four back inside is expected to end the warning
        // without leaving home.
        EngineHost.Run(2f);
        player.position = Vector3.zero;
        EngineHost.Run(4f);
        Assert.False(hud.leaveMapWarning.gameObject.activeSelf);
        Assert.Equal(Const.SCENENAME_PLAYERHOME, Scene);
        player.position = boundary;
        EngineHost.Step(0.1f);
        Text countDown = Utils.FindDeepChild(hud.leaveMapWarning, "CountDown").GetComponent<Text>();
        Assert.True(hud.leaveMapWarning.gameObject.activeSelf);
        Assert.Equal("5", countDown.text);
        // The countdown starts at 5 and reads 3 after 2.5 s. Three more seconds load the world
        // map, which is announced by one leave event with a null payload.
        EngineHost.Run(2.5f);
        Assert.Equal("3", countDown.text);
        EngineHost.Run(3f);
        Assert.Equal(Const.SCENENAME_WORLDMAP, Scene);
        Assert.Equal(new object[] { "OnPlayerLeaveForWorldMap:" }, heard);

        // Moving to a map forgets what was kept of it; entering it loads its scene.
        save.GetListMapSave().Add(MapSave.Create(ObjID.Forest));
        PlayerJourney journey = save.GetPlayerJourney();
        journey.departureMapID = ObjID.PlayerHome;
        journey.arriveMapID = ObjID.Forest;
        Evt.Ins.Fire(GameEvent.OnPlayerMoveToMap.ToString(), null);
        Assert.DoesNotContain(save.GetListMapSave(), m => m.objID == ObjID.Forest);
        bool transit = false;
        // Input_EnterMap takes an object array holding the map id and, when given, an action that
        // is expected to run once the scene has loaded.
        EventManager.fire(GameEvent.Input_EnterMap.ToString(), new object[] { ObjID.Forest, new Action(() => transit = true) });
        EngineHost.Step(0.1f);
        Assert.Equal("Forest", Scene);
        Assert.True(transit);

        // Home again: the attacks missed are reported once, and a horde due now attacks.
        journey.arriveMapID = ObjID.PlayerHome;
        save.SetOfflineZombieAtkCount(2);
        save.SetZombieHordArriveTime(Now + 10);
        EventManager.fire(GameEvent.Input_EnterMap.ToString(), new object[] { ObjID.PlayerHome });
        EngineHost.Run(0.5f);
        Assert.Equal(Const.SCENENAME_PLAYERHOME, Scene);
        // The offline count of 2 arrives as the payload and is then reset to 0. The next horde is
        // rescheduled about one interval from now.
        Assert.Equal("OnZombieOfflineAtk:2", heard[1]);
        Assert.Equal(0, save.GetOfflineZombieAtkCount());
        Assert.True(CombatCrl.Ins.IsBaseUnderAtk());
        Assert.InRange(save.GetZombieHordArriveTime() - Config.zombieHordAtkInterval, Now - 1, Now);

        // Leaving a base under attack asks first; yes flees to the world map.
        TPSView.Ins.btnWorldMap.onClick.Invoke();
        EngineHost.Step(0.1f);
        Assert.Equal(Const.SCENENAME_PLAYERHOME, Scene);
        // The world map button alone keeps the player home; only the dialog's yes travels and ends
        // the attack.
        UnityEngine.Object.FindObjectsOfType<DialogConfirm>()[0].btnYes.AutoClick();
        EngineHost.Step(0.1f);
        Assert.Equal(Const.SCENENAME_WORLDMAP, Scene);
        Assert.False(CombatCrl.Ins.IsBaseUnderAtk());

        // Killed: the restart keeps the chosen slot for its price and refills the survivor.
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Stone), 3);
        SlotSave wood = InventoryCrl.Ins.GetAllSlots().Find(s => !s.IsEmpty() && s.ContentSave.objID == ObjID.Wood);
        save.GetMainPlayerSurvialStat().SetHP(0);
        int coin = save.GetCoin();
        // Only the wood slot is kept, so the 3 stone are expected to be gone, 30 is taken from the
        // coins, and HP returns to 100 on both the save and the HUD.
        GlobalController.Ins.OnPlayerRestart(new List<SlotSave> { wood }, 30);
        EngineHost.Run(0.5f);
        Assert.Equal(Const.SCENENAME_PLAYERHOME, Scene);
        Assert.Equal(coin - 30, save.GetCoin());
        Assert.Equal(new[] { ObjID.Wood }, InventoryCrl.Ins.GetAllSlots().FindAll(s => !s.IsEmpty()).ConvertAll(s => s.ContentSave.objID));
        Assert.Equal(100, save.GetMainPlayerSurvialStat().GetHP());
        Assert.Equal("100", TPSView.Ins.hpValue.text);

        // The config screen hides the canvas; finishing boots again.
        TPSView.Ins.btnConfig.onClick.Invoke();
        EngineHost.Step(0.1f);
        Assert.Equal(Const.SCENENAME_CONFIG, Scene);
        Assert.False(GlobalEnv.Ins.masterCanvas.gameObject.activeSelf);
        EventManager.fire(GameEvent.Input_FinishConfig.ToString());
        EngineHost.Run(1f);
        Assert.True(GlobalEnv.Ins.masterCanvas.gameObject.activeSelf);
        Assert.Equal(Const.SCENENAME_PLAYERHOME, Scene);
    }

    [Fact]
    public void EnergyComesBackOneUnitPerRestoreTimeUpToTheMax()
    {
        Boot();
        PlayerSave save = PlayerSave.Ins;
        int unit = Config.energyRestoreTimePerUnit;
        GlobalController.Ins.LostEnergy(5);
        TimeMarker tm = save.GetTimeMaker();
        // Moving the milestone back by two units plus 10 makes two units due. Energy goes from 95
        // to 97, and the milestone advances by exactly two units, which keeps the leftover 10.
        tm.energyMileStone -= 2 * unit + 10;
        long mark = tm.energyMileStone;
        EngineHost.Run(1f);
        Assert.Equal(100 - 5 + 2, save.GetCurrentEnergy());
        Assert.Equal(mark + 2 * unit, tm.energyMileStone);

        tm.energyMileStone -= 10 * unit;
        EngineHost.Run(1f);
        // Ten more units due would pass the maximum, so energy stops at 100. Once energy is full,
        // the milestone reads -1.
        Assert.Equal(100, save.GetCurrentEnergy());
        EngineHost.Run(1f);
        Assert.Equal(-1, tm.energyMileStone);
    }

    [Fact]
    public void AHordeIsSetToArriveAndEachOneMissedCountsAsAnOfflineAttack()
    {
        Boot();
        PlayerSave save = PlayerSave.Ins;
        int interval = Config.zombieHordAtkInterval;
        // At boot, the first horde is set to arrive about one interval after now.
        Assert.InRange(save.GetZombieHordArriveTime() - interval, Now - 2, Now);

        // An arrival whose attack window closes 5 after now is still under way, so it is not
        // counted as missed.
        save.SetZombieHordArriveTime(Now - Config.zombieHordAtkDuration + 5);
        EngineHost.Run(1f);
        Assert.Equal(0, save.GetOfflineZombieAtkCount());

        // Arrivals at T, T plus one interval and T plus two intervals all had their windows close
        // by 5 before now. So three attacks are counted, and the next one is set one interval
        // ahead.
        save.SetZombieHordArriveTime(Now - Config.zombieHordAtkDuration - 2 * interval - 5);
        EngineHost.Run(1f);
        Assert.Equal(3, save.GetOfflineZombieAtkCount());
        Assert.InRange(save.GetZombieHordArriveTime() - interval, Now - 1, Now);
    }

    [Fact]
    public void DailyMissionsAreRetakenOnANewDayOnly()
    {
        Boot();
        int today = Utils.GetCurrentDayOfYear(Now);
        MissionSave mission = PlayerSave.Ins.GetListMissions()[0];
        Assert.Equal(today, mission.GetTakeDay());
        mission.IncreaseCount(2);
        mission.SetIsClaim(true);
        // On the same day, the count and the claim survive a reboot.
        mission = Reboot();
        Assert.Equal(2, mission.GetCount());
        Assert.True(mission.IsClaim());

        // Dating the take to yesterday makes the boot retake the mission with today's day, a count
        // of 0 and no claim.
        mission.takeDay.Set(today - 1);
        mission = Reboot();
        Assert.Equal(today, mission.GetTakeDay());
        Assert.Equal(0, mission.GetCount());
        Assert.False(mission.IsClaim());
    }

    /// <summary>
    /// Saves, resets and boots, then returns the first mission from the rebooted save so callers
    /// work on the newly loaded object.
    /// </summary>
    static MissionSave Reboot()
    {
        PlayerSave.Ins.ScheduleSave();
        EngineHost.Step(0.1f);
        EngineHost.Reset();
        Boot();
        return PlayerSave.Ins.GetListMissions()[0];
    }
}
