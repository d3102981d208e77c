/*
 * Tracks one mission's progress count, the day it was taken and whether its reward has been
 * claimed.
 */
using UnityEngine;

public class MissionSave
{
    public ZMCConst.MissionID missionID;
    public ACValue2 count;
    public ACValue2 takeDay;
    public ACValue2 isClaim;

    /// <summary>
    /// Leaves all three ACValue2 fields null, so the getters throw until the fields are assigned.
    /// </summary>
    public MissionSave(){
    }

    public MissionSave(ZMCConst.MissionID id){
        this.missionID = id;
        count = ACValue2.Create<int>(0);
        // A take day of -1 is the value a mission has before any take day is set.
        takeDay = ACValue2.Create<int>(-1);
        isClaim = ACValue2.Create<bool>(false);
    }

    public int GetTakeDay(){
        return takeDay.Get<int>();
    }

    /// <summary>
    /// Starts the mission fresh: progress goes back to 0 and the claim flag is cleared, then the
    /// new take day is stored.
    /// </summary>
    public void Retake(int takeDay){
        count.Set(0);
        isClaim.Set(false);
        this.takeDay.Set(takeDay);
    }

    public int GetCount(){
        return count.Get<int>();
    }

    public void IncreaseCount(int inrc){
        count.Set(count.Get<int>() + inrc);
    }

    public void SetIsClaim(bool isClaim){
        this.isClaim.Set(isClaim);
    }

    public bool IsClaim(){
        return isClaim.Get<bool>();
    }
}
