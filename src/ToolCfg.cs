/// <summary>
/// A harvesting tool: which kind of mine object it works on, the HP it takes per hit and the
/// animation the player plays with it.
/// </summary>
public class ToolCfg : ConfigProperty
{
    public ZMCConst.ToolType toolType;
    public float mineDmg;
    public ZMCConst.ActID playerActID;
}
