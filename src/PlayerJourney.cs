/*
 * Records a trip between two maps as departure and arrival times plus map IDs, and uses -1 in
 * either time to mean no trip is in progress.
 */
using UnityEngine;

public class PlayerJourney : PropertyContainer
{
    public ZMCConst.ObjID departureMapID;
    public ZMCConst.ObjID arriveMapID;
    public bool isWalking;

    public long depatureTime = -1, arriveTime = -1;

    public PlayerJourney(){}
    public PlayerJourney(long depatureTime, long desTime, ZMCConst.ObjID depMapID, ZMCConst.ObjID desMapID){
        this.depatureTime = depatureTime;
        this.arriveTime = desTime;
        this.departureMapID = depMapID;
        this.arriveMapID = desMapID;
    }

    /// <summary>
    /// Both times must be set; for example, depatureTime 100 with arriveTime -1 is inactive.
    /// </summary>
    public bool IsActive(){
        if(arriveTime == -1 || depatureTime == -1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clears only the arrival time, which is enough to make IsActive false while the departure
    /// data stays in place.
    /// </summary>
    public void SetFinish(){
        arriveTime = -1;
    }
}
