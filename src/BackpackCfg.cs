/// <summary>
/// A config entry holding one integer, addSlot, stored per ObjID in Config.
/// </summary>
public class BackpackCfg : ConfigProperty
{
    public int addSlot;
}
