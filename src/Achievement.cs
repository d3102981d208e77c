using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An achievement in tiers, counting the game event eventName: listBonusGold[i] is (count to
/// reach, coin paid) of tier i, claimed in order.
/// </summary>
public class Achievement
{
    public ZMCConst.AchievementID achieveID;
    public string eventName;
    public string desc;
    public List<Vector2Int> listBonusGold = new List<Vector2Int>();

    public bool IsClaimedAll(int claimed)
    {
        return claimed >= listBonusGold.Count;
    }

    /// <summary>
    /// True when the next unclaimed tier's count is reached.
    /// </summary>
    public bool IsCanClaim(int count, int claimed)
    {
        if (IsClaimedAll(claimed))
        {
            return false;
        }
        return count >= listBonusGold[claimed].x;
    }
}
