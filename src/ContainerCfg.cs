using System.Collections.Generic;

/// <summary>
/// Something that opens into the loot it holds: an inventory item, or a container on the land
/// that may ask for items (listRequirement, taken on opening).
/// </summary>
public class ContainerCfg : ConfigProperty
{
    public string containerTitle;
    public List<ResourcePack> listLoot = new List<ResourcePack>();
    public List<ResourcePack> listRequirement = new List<ResourcePack>();
}
