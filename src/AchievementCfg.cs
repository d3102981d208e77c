/*
 * Holds the configured achievements and finds one by its ID, returning null when no entry matches.
 */
using System.Collections.Generic;

public class AchievementCfg : ConfigProperty
{
    public List<Achievement> listAchievements = new List<Achievement>();

    public Achievement GetAchievement(ZMCConst.AchievementID id)
    {
        return listAchievements.Find(a => a.achieveID == id);
    }
}
