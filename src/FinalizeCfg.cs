/// <summary>
/// A placeholder on the land that becomes finalizeID once the build materials are put in.
/// </summary>
public class FinalizeCfg : ConfigProperty
{
    public ZMCConst.ObjID finalizeID;
}
