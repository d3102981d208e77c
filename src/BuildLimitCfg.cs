/// <summary>
/// How many objects carrying limitTag may stand on the land.
/// </summary>
public class BuildLimitCfg : ConfigProperty
{
    public int limit;
    public ZMCConst.ObjTag limitTag;
}
