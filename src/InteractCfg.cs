/// <summary>
/// How the player interacts with the object when it stands on the land (chop, loot, storage...).
/// </summary>
public class InteractCfg : ConfigProperty
{
    public ZMCConst.InteractionType interactType;
}
