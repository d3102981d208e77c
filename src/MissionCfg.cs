/*
 * Holds the daily missions; GetMission returns null for an id it lacks.
 */
using System.Collections.Generic;

public class MissionCfg : ConfigProperty
{
    public List<Mission> listMission = new List<Mission>();

    public Mission GetMission(ZMCConst.MissionID id)
    {
        return listMission.Find(m => m.missionID == id);
    }
}
