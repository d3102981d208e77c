using System.Collections.Generic;

/// <summary>
/// A daily mission: reach target count of the game event eventName to claim listReward.
/// </summary>
public class Mission
{
    public ZMCConst.MissionID missionID;
    public string eventName;
    public string desc;
    public int target;
    public List<ResourcePack> listReward = new List<ResourcePack>();
}
