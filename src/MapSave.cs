/*
 * Holds the BaseSave records that belong to one map, and adds them to or removes them from a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapSave : BaseSave
{
    public List<BaseSave> listBaseSave;

    /// <summary>
    /// This constructor leaves listBaseSave null, so AddSave and Remove throw
    /// NullReferenceException unless Create was used or the list was assigned some other way.
    /// </summary>
    public MapSave(ZMCConst.ObjID id) : base(id){}

    public static MapSave Create(ZMCConst.ObjID id)
    {
        MapSave mapSave = new MapSave(id);
        mapSave.listBaseSave = new List<BaseSave>();
        return mapSave;
    }

    public void Remove(BaseSave baseSave){
        listBaseSave.Remove(baseSave);
    }

    public void AddSave(BaseSave baseSave){
        listBaseSave.Add(baseSave);
    }
}
