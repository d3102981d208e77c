using System.Collections.Generic;

/// <summary>
/// Display name, description and what it takes to build or craft the object.
/// </summary>
public class DetailInfoCfg : ConfigProperty
{
    public string name;
    public string desc;
    public List<ResourcePack> listBuildMaterials = new List<ResourcePack>();

    public string GetDesc()
    {
        return desc;
    }
}
