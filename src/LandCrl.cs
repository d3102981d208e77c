using UnityEngine;
using ZMCConst;

/// <summary>
/// The land scene's controller: the player's and camera's transforms and the save of the map the
/// player is on (the journey's arrival map, made on first visit).
/// </summary>
public class LandCrl : MonoBehaviour
{
    public static LandCrl Ins;
    public Transform mainCharTF;
    public Transform tpsCamTF;

    MapSave currentMapSave;
    [HideInInspector]
    public bool isNewMap;

    void Awake()
    {
        Ins = this;
        // The land's services answer requests the HUD makes in its Start.
        var combat = CombatCrl.Ins;
        var achievement = AchievementCrl.Ins;
    }

    void Start()
    {
        if (GetCurrentMapSave().objID == ObjID.PlayerHome)
        {
            Evt.Ins.Fire(GameEvent.OnPlayerAtHome.ToString(), null);
        }
    }

    public MapSave GetCurrentMapSave()
    {
        if (currentMapSave != null)
        {
            return currentMapSave;
        }
        ObjID mapID = PlayerSave.Ins.GetPlayerJourney().arriveMapID;
        if (mapID == ObjID.None)
        {
            mapID = ObjID.PlayerHome;
        }
        var listMapSave = PlayerSave.Ins.GetListMapSave();
        currentMapSave = listMapSave.Find(ms => ms.objID == mapID);
        if (currentMapSave == null)
        {
            isNewMap = true;
            currentMapSave = MapSave.Create(mapID);
            listMapSave.Add(currentMapSave);
            PlayerSave.Ins.ScheduleSave();
        }
        return currentMapSave;
    }

    /// <summary>
    /// Drops the object's save from the map and its GameObject from the land's list; the object
    /// itself goes away through its own destroy effect or its caller.
    /// </summary>
    public void Delete(BaseSave bs)
    {
        GetCurrentMapSave().Remove(bs);
        GameObject go = LandView.Ins.GetGOOnLand(bs);
        if (go != null)
        {
            LandView.Ins.RemoveGOFromList(go);
        }
        PlayerSave.Ins.ScheduleSave();
    }
}
