/// <summary>
/// A learnable blueprint: its tab, the player level that unlocks it and the skill points it costs.
/// </summary>
public class BluePrintCfg : ConfigProperty
{
    public ZMCConst.BluePrintCategory category;
    public int lvReqToUnlock = 1;
    public int spRequired;

    public int GetLvReqToUnlock()
    {
        return lvReqToUnlock;
    }

    public int GetSPRequired()
    {
        return spRequired;
    }
}
