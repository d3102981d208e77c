/*
 * Begin must run before any getter, because playerData is null until it does. The setters below
 * only change playerData in memory; a write to disk happens only through ScheduleSave, which
 * merges every request within one frame into a single write of the whole object. The list getters
 * return the saved lists themselves, so changes made to them are written out with the next save.
 * The mission and achievement getters create a missing entry on first read, so they never return
 * null.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using ZMCConst;

/// <summary>
/// Keeps the player's progress as a PlayerDataVersion1 in a file under the persistent data path.
/// Reads and writes go through PlayerData.GetField/SetField.
/// </summary>
public class PlayerSave : MonoBehaviour
{
    const string FILE_NAME = "playerdata.json";

    public static PlayerSave Ins
    {
        get { return AutoGenManagers<PlayerSave>.Ins; }
    }

    /// <summary>
    /// When set, ScheduleSave does nothing and the file is never written.
    /// </summary>
    public bool disableSave = false;
    /// <summary>
    /// When set, Begin deletes the file first, so the run counts as a first play.
    /// </summary>
    public bool eraseData = false;
    [HideInInspector]
    public bool isFirstTimePlay = false;

    PlayerData playerData;
    bool saveScheduled = false;

    string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
    }

    /// <summary>
    /// Loads the save, or makes a new one when there is none (first play).
    /// </summary>
    public void Begin()
    {
        if (eraseData && File.Exists(FilePath))
        {
            File.Delete(FilePath);
        }
        // Set after the optional erase, from whether the file exists.
        isFirstTimePlay = !File.Exists(FilePath);
        if (isFirstTimePlay)
        {
            playerData = new PlayerDataVersion1();
        }
        else
        {
            playerData = JsonConvert.DeserializeObject<PlayerDataVersion1>(File.ReadAllText(FilePath), GlobalController.jsonSettings);
        }
        // Runs on both new and loaded data.
        playerData.SetDefaultNewData();
        if (isFirstTimePlay)
        {
            // A first play writes the new save without waiting for any other change.
            ScheduleSave();
        }
    }

    /// <summary>
    /// Many calls in one frame write the file once, at the end of the frame.
    /// </summary>
    public void ScheduleSave()
    {
        // A write already pending this frame will include the current change.
        if (disableSave || saveScheduled)
        {
            return;
        }
        saveScheduled = true;
        StartCoroutine(SaveAtEndOfFrame());
    }

    IEnumerator SaveAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        // The flag is cleared before the write, so a call after this point schedules a new write.
        saveScheduled = false;
        // CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(playerData, GlobalController.jsonSettings));
    }

    public InventorySave GetInventory()
    {
        return (InventorySave)playerData.GetField(SaveField.Inventory);
    }

    public SurvialStatSave GetMainPlayerSurvialStat()
    {
        return (SurvialStatSave)playerData.GetField(SaveField.SurvialStat);
    }

    public PlayerJourney GetPlayerJourney()
    {
        return (PlayerJourney)playerData.GetField(SaveField.PlayerJourney);
    }

    public TimeMarker GetTimeMaker()
    {
        return (TimeMarker)playerData.GetField(SaveField.TimeMarker);
    }

    public int GetCurrentEnergy()
    {
        return ((ACValue2)playerData.GetField(SaveField.PlayerEnergy)).Get<int>();
    }

    /// <summary>
    /// Like the other setters, this does not schedule a save.
    /// </summary>
    public void SetCurrentEnergy(int energy)
    {
        ((ACValue2)playerData.GetField(SaveField.PlayerEnergy)).Set(energy);
    }

    public int GetSkillPoint()
    {
        return ((ACValue2)playerData.GetField(SaveField.SkillPoint)).Get<int>();
    }

    public void SetSkillPoint(int point)
    {
        ((ACValue2)playerData.GetField(SaveField.SkillPoint)).Set(point);
        // Listeners receive the new total.
        Evt.Ins.Fire(GameEvent.OnUpdateSkillPoint.ToString(), point);
    }

    public ACValue2 GetSPSpent()
    {
        return (ACValue2)playerData.GetField(SaveField.AC_SkillPointSpent);
    }

    public int GetOfflineZombieAtkCount()
    {
        return (int)playerData.GetField(SaveField.Int_OfflineZombieAtkCount);
    }

    public void SetOfflineZombieAtkCount(int count)
    {
        playerData.SetField(SaveField.Int_OfflineZombieAtkCount, count);
    }

    public long GetZombieHordArriveTime()
    {
        return (long)playerData.GetField(SaveField.Long_ZombieHordArriveTime);
    }

    public void SetZombieHordArriveTime(long time)
    {
        playerData.SetField(SaveField.Long_ZombieHordArriveTime, time);
    }

    public int GetCoin()
    {
        return ((ACValue2)playerData.GetField(SaveField.Coin)).Get<int>();
    }

    public void AddCoin(int amount)
    {
        ((ACValue2)playerData.GetField(SaveField.Coin)).Set(GetCoin() + amount);
    }

    public void MinusCoin(int amount)
    {
        // Neither method checks the balance; IsSufficentCoin is the check (50 coins against 50
        // gives true).
        AddCoin(-amount);
    }

    public bool IsSufficentCoin(int amount)
    {
        return GetCoin() >= amount;
    }

    public List<ObjID> GetListBluePrints()
    {
        return (List<ObjID>)playerData.GetField(SaveField.List_BluePrint);
    }

    public List<MapSave> GetListMapSave()
    {
        return (List<MapSave>)playerData.GetField(SaveField.List_MapSave);
    }

    /// <summary>
    /// Every mission of the config has its save, made on first read.
    /// </summary>
    public List<MissionSave> GetListMissions()
    {
        // Creates a save for every mission in the config that lacks one before returning the list.
        foreach (Mission mission in GameUtil.Ins.GetCfg<MissionCfg>(ObjID.MissionCfg).listMission)
        {
            GetPlayerMission(mission.missionID);
        }
        return (List<MissionSave>)playerData.GetField(SaveField.List_Mission);
    }

    public MissionSave GetPlayerMission(MissionID id)
    {
        var list = (List<MissionSave>)playerData.GetField(SaveField.List_Mission);
        // A miss adds a new save to the stored list, which the next write then includes.
        MissionSave missionSave = list.Find(m => m.missionID == id);
        if (missionSave == null)
        {
            missionSave = new MissionSave(id);
            list.Add(missionSave);
        }
        return missionSave;
    }

    public AchievementSave GetPlayerAchievement(AchievementID id)
    {
        var list = (List<AchievementSave>)playerData.GetField(SaveField.List_Achievement);
        // Achievements are matched through their missionID field.
        AchievementSave achievementSave = list.Find(a => a.missionID == id);
        if (achievementSave == null)
        {
            achievementSave = new AchievementSave(id);
            list.Add(achievementSave);
        }
        return achievementSave;
    }

    public List<string> GetListTurialCompleted()
    {
        return (List<string>)playerData.GetField(SaveField.List_TutorialCompleted);
    }

    /// <summary>
    /// What could not be taken now waits in the inbox.
    /// </summary>
    public void SendToInbox(List<ResourcePack> packs)
    {
        var inbox = (List<InboxItemSave>)playerData.GetField(SaveField.List_InboxItems);
        foreach (ResourcePack pack in packs)
        {
            // Each pack adds its own inbox item; packs with the same id are not merged.
            inbox.Add(new InboxItemSave(pack.objID, pack.amount));
        }
    }

    public bool GetIsMuteSound()
    {
        return (bool)playerData.GetField(SaveField.Bool_IsMuteSound);
    }

    public bool GetIsMuteMusic()
    {
        return (bool)playerData.GetField(SaveField.Bool_IsMuteMusic);
    }

    public void SetIsMuteSound(bool isMute)
    {
        playerData.SetField(SaveField.Bool_IsMuteSound, isMute);
    }

    public void SetIsMuteMusic(bool isMute)
    {
        playerData.SetField(SaveField.Bool_IsMuteMusic, isMute);
    }
}
