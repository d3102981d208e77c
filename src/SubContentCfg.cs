/// <summary>
/// What is left after the item is used, e.g. an empty can after eating.
/// </summary>
public class SubContentCfg : ConfigProperty
{
    public ZMCConst.ObjID subObjID;
    public int amount = 1;
}
