using System.Collections.Generic;

/// <summary>
/// Exp needed per level, kept in the config data under ObjID.ExpCfg. listExpReq[i] is the exp
/// needed to reach level i + 2 from the level below; level 1 is where every player starts.
/// </summary>
public class ExpCfg : ConfigProperty
{
    public List<int> listExpReq = new List<int>();

    public static ExpCfg Ins
    {
        get { return Config.Get<ExpCfg>(ZMCConst.ObjID.ExpCfg); }
    }

    public int GetMaxLv()
    {
        return listExpReq.Count + 1;
    }

    /// <summary>
    /// Exp to go from lv - 1 to lv; level 1 needs none.
    /// </summary>
    public int GetExpReq(int lv)
    {
        if (lv <= 1)
        {
            return 0;
        }
        return listExpReq[System.Math.Min(lv, GetMaxLv()) - 2];
    }
}
