/*
 * Describes player save data through an abstract PlayerData, with two concrete layouts that
 * Newtonsoft can serialize. Callers read a field by a SaveField key and get a boxed object, change
 * a small set of plain settings the same way, and fill in defaults for a new player through
 * SetDefaultNewData. GetField creates some missing objects on demand, such as the journey, time
 * marker, coin and map list, and stores them in the instance. Lists and ACValue2 objects come back
 * as live references, so changing them changes the saved data directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public abstract class PlayerData{

    public abstract PlayerData Upgrade(PlayerData prevData);
    /// <summary>
    /// Returns null for keys that the concrete class does not handle, so callers must check for
    /// null and cast to the exact stored type.
    /// </summary>
    public abstract object GetField(ZMCConst.SaveField saveField);
    /// <summary>
    /// Only values[0] is read, so the first element must hold a boxed value of the field's exact
    /// type.
    /// </summary>
    public abstract void SetField(ZMCConst.SaveField saveField, params object[] values);
    public abstract void SetDefaultNewData();
}


[System.Serializable]
public class PlayerDataVersion1 : PlayerData
{
    /// <summary>
    /// A public field, so Newtonsoft writes the version number alongside the data.
    /// </summary>
    public int version = 1;

    /// <summary>
    /// Each blueprint ID is written as its enum name, so renaming an ObjID member breaks loading of
    /// saved lists, while reordering members does not.
    /// </summary>
    [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
    public List<ZMCConst.ObjID> listBluePrintLearned;
    public InventorySave inventory;
    public PlayerJourney playerJourney;
    public TimeMarker timeMarker;
    public ACValue2 coin;
    public List<MapSave> listMapSave;
    public ACValue2 firstPay;
    public ACValue2 curEnergy;
    public ACValue2 remainSP;
    public SurvialStatSave survialStat;
    public List<InboxItemSave> listInboxItems;
    public List<AchievementSave> listAchievement;
    public List<MissionSave> listMissision;
    public bool isMuteSound = false;
    public bool isMuteMusic = false;
    public long zombieHordArriveTime;
    public int offlineZombieAtkCount;
    public bool isGraphicHigh = true;
    public float lookSensitive = 1f;
    public ZMCConst.LanguageID curLanID;
    public ACValue2 videoViewed;
    public ACValue2 videoViewDay;
    public ACValue2 spSpent;
    public Dictionary<string, string> pushNotfIDs;
    public ACValue2 currentZombieWave;
    public List<string> listTurialComplete;
    public ACValue2 rewardSurviorBoxCount;

    public PlayerDataVersion1(){
    }

    public override PlayerData Upgrade(PlayerData prevPlayerData){
        return new PlayerDataVersion1();
    }

    /// <summary>
    /// Value-type settings come back boxed, so the caller must unbox to the exact type; for
    /// example, unboxing lookSensitive requires (float).
    /// </summary>
    public override object GetField(ZMCConst.SaveField saveField){
        switch(saveField){
            case ZMCConst.SaveField.List_BluePrint:
                return listBluePrintLearned;
            case ZMCConst.SaveField.Inventory:
                return inventory;                    
            case ZMCConst.SaveField.PlayerJourney:
                // Created here with departure None and arrival PlayerHome, whereas
                // SetDefaultNewData uses PlayerHome for both.
                if (playerJourney == null)
                {
                    playerJourney = new PlayerJourney(-1, -1, ZMCConst.ObjID.None, ZMCConst.ObjID.PlayerHome);
                }
                return playerJourney;
            case ZMCConst.SaveField.TimeMarker:
                if (timeMarker == null)
                {
                    timeMarker = new TimeMarker();
                }
                return timeMarker;
            case ZMCConst.SaveField.Coin:
                if(coin == null){
                    // A save that has no coin value gets the configured starting amount the first
                    // time it is read.
                    coin = ACValue2.Create<int>(Config.startCoin);
                }
                return coin;
            case ZMCConst.SaveField.List_MapSave:
                if(listMapSave == null){
                    listMapSave = new List<MapSave>();
                }
                return listMapSave;
            case ZMCConst.SaveField.FirstPayComplete:
                return firstPay;
            case ZMCConst.SaveField.List_InboxItems:
                return listInboxItems;
            case ZMCConst.SaveField.List_Achievement:
                return listAchievement;
            case ZMCConst.SaveField.List_Mission:
                return listMissision;
            case ZMCConst.SaveField.SurvialStat:
                return survialStat;
            case ZMCConst.SaveField.PlayerEnergy:
                return curEnergy;
            case ZMCConst.SaveField.SkillPoint:
                return remainSP;
            case ZMCConst.SaveField.Bool_IsMuteMusic:
                return isMuteMusic;
            case ZMCConst.SaveField.Bool_IsMuteSound:
                return isMuteSound;
            case ZMCConst.SaveField.Float_LookSensitive:
                return lookSensitive;
            case ZMCConst.SaveField.Long_ZombieHordArriveTime:
                return zombieHordArriveTime;
            case ZMCConst.SaveField.Int_OfflineZombieAtkCount:
                return offlineZombieAtkCount;
            case ZMCConst.SaveField.Bool_IsGraphicHigh:
                return isGraphicHigh;
            case ZMCConst.SaveField.LanguageID:
                return curLanID;
            case ZMCConst.SaveField.AC_VideoWatched:
                return videoViewed;
            case ZMCConst.SaveField.AC_VideoViewedDay:
                return videoViewDay;
            case ZMCConst.SaveField.AC_SkillPointSpent:
                return spSpent;
            case ZMCConst.SaveField.Dic_PushNotificationID:
                return pushNotfIDs;
            case ZMCConst.SaveField.AC_CurrentZombieWave:
                return currentZombieWave;
            case ZMCConst.SaveField.List_TutorialCompleted:
                return listTurialComplete;
            case ZMCConst.SaveField.AC_SurGiftBoxRewardedCount:
                return rewardSurviorBoxCount;
        }
        // Keys with no case above, and any new SaveField value, return null.
        return null;
    }

    /// <summary>
    /// Keys with no case are ignored silently, so adding a writable setting needs a case here as
    /// well as in GetField.
    /// </summary>
    public override void SetField(ZMCConst.SaveField saveField, params object[] values){


        switch(saveField){
            case ZMCConst.SaveField.Bool_IsMuteMusic:
                isMuteMusic = (bool)values[0];
                break;
            case ZMCConst.SaveField.Bool_IsMuteSound:
                isMuteSound = (bool)values[0];
                break;
            case ZMCConst.SaveField.Float_LookSensitive:
                // An unboxing cast that needs a boxed float: passing 1 instead of 1f boxes an int
                // and throws InvalidCastException, and an empty values array throws
                // IndexOutOfRangeException.
                lookSensitive = (float) values[0];
                break;
            case ZMCConst.SaveField.Long_ZombieHordArriveTime:
                zombieHordArriveTime = (long)values[0];
                break;
            case ZMCConst.SaveField.Int_OfflineZombieAtkCount:
                offlineZombieAtkCount = (int)values[0];
                break;
            case ZMCConst.SaveField.Bool_IsGraphicHigh:
                isGraphicHigh = (bool)values[0];
                break;
            case ZMCConst.SaveField.LanguageID:
                // A boxed LanguageID or a boxed value of its underlying type unboxes here; a value
                // of any other type throws.
                curLanID = (ZMCConst.LanguageID)values[0];
                break;
       }
    }
    /// <summary>
    /// Assigns a default only where a field is still null, so calling this on loaded data keeps
    /// every existing value and fills only the gaps.
    /// </summary>
    public override void SetDefaultNewData(){

        if (inventory == null){
            inventory = InventorySave.Create(Config.initInvSize);
        }
        if(listBluePrintLearned == null){
            listBluePrintLearned = new List<ZMCConst.ObjID>(){ZMCConst.ObjID.StoneHatchet, ZMCConst.ObjID.StonePickaxe, ZMCConst.ObjID.StoneSpear};
        }
        if (playerJourney == null){
            playerJourney = new PlayerJourney(-1, -1, ZMCConst.ObjID.PlayerHome, ZMCConst.ObjID.PlayerHome);
        }
        if (coin == null){
            coin = ACValue2.Create<int>(Config.startCoin);
        }
        // The main player's config supplies the hunger, thirst and HP maximums for the survival
        // stats below, and it is read only when survialStat is null.
        CharacterCfg mainPlayerCfg = Config.Get<CharacterCfg>(ZMCConst.ObjID.MainPlayer);
        if(firstPay == null){
            firstPay = ACValue2.Create<bool>(false);
        }
        if(listInboxItems == null){
            listInboxItems = new List<InboxItemSave>();
        }
        if(listAchievement == null){
            listAchievement = new List<AchievementSave>();
        }
        if(listMissision == null){
            listMissision = new List<MissionSave>();
        }
        if(survialStat == null){
            survialStat = new SurvialStatSave(mainPlayerCfg.maxHunger, mainPlayerCfg.maxThirst, mainPlayerCfg.maxHP);
        }
        if(curEnergy == null){
            curEnergy = ACValue2.Create<int>(100);
        }
        if (remainSP == null)
        {
            remainSP = ACValue2.Create<int>(10);
        }
        if (videoViewed == null)
        {
            videoViewed = ACValue2.Create<int>(0);
        }
        if (videoViewDay == null)
        {
            // A viewed-day value of -1 is the starting value, before any day has been stored.
            videoViewDay = ACValue2.Create<int>(-1);
        }
        if (spSpent == null)
        {
            spSpent = ACValue2.Create<int>(0);
        }
        if (pushNotfIDs == null)
        {
            pushNotfIDs = new Dictionary<string, string>();
        }
        if (currentZombieWave == null)
        {
            // Zombie waves start at 1, not 0.
            currentZombieWave = ACValue2.Create<int>(1);
        }
        if(listTurialComplete == null)
        {
            listTurialComplete = new List<string>();
        }
        if(rewardSurviorBoxCount == null)
        {
            rewardSurviorBoxCount = ACValue2.Create<int>(0);
        }
    }
}

[System.Serializable]
public class PlayerDataVersion2 : PlayerData
{
    /// <summary>
    /// Written into the JSON, like the field in PlayerDataVersion1.
    /// </summary>
    public int version = 2;

    [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
    public List<ZMCConst.ObjID> listBluePrintLearned = new List<ZMCConst.ObjID>();
    public InventorySave inventory;
    public PlayerJourney playerJourney;
    public TimeMarker timeMarker;
    public ACValue2 coin;
    public List<MapSave> listMapSave;
    public ACValue2 firstPay;
    public ACValue2 curEnergy;
    public ACValue2 remainSP;
    public SurvialStatSave survialStat;
    public List<InboxItemSave> listInboxItems = new List<InboxItemSave>();
    public List<AchievementSave> listAchievement = new List<AchievementSave>();
    public List<MissionSave> listMissision = new List<MissionSave>();
    public bool isMuteSound = false;
    public bool isMuteMusic = false;
    public float lookSensitive = 1f;
    public long zombieHordArriveTime;
    public int offlineZombieAtkCount;

    public PlayerDataVersion2()
    {

    }

    public override PlayerData Upgrade(PlayerData prevPlayerData)
    {
        return new PlayerDataVersion2();
    }

    /// <summary>
    /// Keys that are not handled here, such as graphics quality, language and the video counters,
    /// fall through and return null.
    /// </summary>
    public override object GetField(ZMCConst.SaveField saveField){
    switch(saveField){
            case ZMCConst.SaveField.List_BluePrint:
                return listBluePrintLearned;
            case ZMCConst.SaveField.Inventory:
                return inventory;                    
            case ZMCConst.SaveField.PlayerJourney:
                if (playerJourney == null){
                    playerJourney = new PlayerJourney(-1, -1, ZMCConst.ObjID.None, ZMCConst.ObjID.PlayerHome);
                }
                return playerJourney;
            case ZMCConst.SaveField.TimeMarker:
                if (timeMarker == null){
                    timeMarker = new TimeMarker();
                }
                return timeMarker;
            case ZMCConst.SaveField.Coin:
                if(coin == null){
                    coin = ACValue2.Create<int>(Config.startCoin);
                }
                return coin;
            case ZMCConst.SaveField.List_MapSave:
                if(listMapSave == null){
                    listMapSave = new List<MapSave>();
                }
                return listMapSave;
            case ZMCConst.SaveField.FirstPayComplete:
                return firstPay;
            case ZMCConst.SaveField.List_InboxItems:
                return listInboxItems;
            case ZMCConst.SaveField.List_Achievement:
                return listAchievement;
            case ZMCConst.SaveField.List_Mission:
                return listMissision;
            case ZMCConst.SaveField.SurvialStat:
                return survialStat;
            case ZMCConst.SaveField.PlayerEnergy:
                return curEnergy;
            case ZMCConst.SaveField.SkillPoint:
                return remainSP;
            case ZMCConst.SaveField.Bool_IsMuteMusic:
                return isMuteMusic;
            case ZMCConst.SaveField.Bool_IsMuteSound:
                return isMuteSound;
            case ZMCConst.SaveField.Float_LookSensitive:
                return lookSensitive;
            case ZMCConst.SaveField.Long_ZombieHordArriveTime:
                return zombieHordArriveTime;
            case ZMCConst.SaveField.Int_OfflineZombieAtkCount:
                return offlineZombieAtkCount;
        }
        return null;
    }

    /// <summary>
    /// Writes only the mute flags, look sensitivity, horde arrival time and offline attack count;
    /// any other key is ignored.
    /// </summary>
    public override void SetField(ZMCConst.SaveField saveField, params object[] values){
        switch (saveField)
        {
            case ZMCConst.SaveField.Bool_IsMuteMusic:
                isMuteMusic = (bool)values[0];
                break;
            case ZMCConst.SaveField.Bool_IsMuteSound:
                isMuteSound = (bool)values[0];
                break;
            case ZMCConst.SaveField.Float_LookSensitive:
                lookSensitive = (float)values[0];
                break;
            case ZMCConst.SaveField.Long_ZombieHordArriveTime:
                zombieHordArriveTime = (long)values[0];
                break;
            case ZMCConst.SaveField.Int_OfflineZombieAtkCount:
                offlineZombieAtkCount = (int)values[0];
                break;
        }
    }

    /// <summary>
    /// Unlike PlayerDataVersion1, this overwrites every field it sets, so calling it on loaded data
    /// resets inventory, blueprints, coin and the other fields set here.
    /// </summary>
    public override void SetDefaultNewData()
    {
        inventory = InventorySave.Create(Config.initInvSize);
        // The starting blueprints include IronSpear here, where PlayerDataVersion1 uses
        // StoneSpear.
        listBluePrintLearned = new List<ZMCConst.ObjID>() { ZMCConst.ObjID.StoneHatchet, ZMCConst.ObjID.StonePickaxe, ZMCConst.ObjID.IronSpear };
        playerJourney = new PlayerJourney(-1, -1, ZMCConst.ObjID.PlayerHome, ZMCConst.ObjID.PlayerHome);
        coin = ACValue2.Create<int>(Config.startCoin);
        CharacterCfg mainPlayerCfg = Config.Get<CharacterCfg>(ZMCConst.ObjID.MainPlayer);
        firstPay = ACValue2.Create<bool>(false);
        listInboxItems = new List<InboxItemSave>();
        listAchievement = new List<AchievementSave>();
        listMissision = new List<MissionSave>();
        survialStat = new SurvialStatSave(mainPlayerCfg.maxHunger, mainPlayerCfg.maxThirst, mainPlayerCfg.maxHP);
        curEnergy = ACValue2.Create<int>(100);
        remainSP = ACValue2.Create<int>(10);
        lookSensitive = 1f;
    }
}
