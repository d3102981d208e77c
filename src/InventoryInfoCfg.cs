/// <summary>
/// Config property saying whether an item stacks and how many fit one slot.
/// </summary>
public class InventoryInfoCfg : ConfigProperty
{
    public bool stackable;
    public int maxStackCount = 1;
}
