/*
 * Tracks the progress of one achievement, with a progress count and a receive count each stored in
 * an ACValue2 and read or written through integer Get and Set calls.
 */
using UnityEngine;

public class AchievementSave
{
    public ZMCConst.AchievementID missionID;
    public ACValue2 count;
    public ACValue2 receiveCount;

    public AchievementSave(){

    }
    public AchievementSave(ZMCConst.AchievementID id)
    {
        missionID = id;
        count = ACValue2.Create<int>(0);
        receiveCount = ACValue2.Create<int>(0);
    }

    public int GetCount(){
        return count.Get<int>();
    }

    /// <summary>
    /// Read-modify-write on the stored value, so a negative by lowers the count; for example, a
    /// count of 4 with by = -1 becomes 3.
    /// </summary>
    public void IncreaseCount(int by){
        count.Set(count.Get<int>() + by);
    }

    public int GetReceiveCount()
    {
        return receiveCount.Get<int>();
    }

    public void IncreaseReceiveCount(int by)
    {
        receiveCount.Set(receiveCount.Get<int>() + by);
    }
}
