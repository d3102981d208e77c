using System.Collections.Generic;

/// <summary>
/// A harvestable object: the tool kind it needs and what it drops when its HP runs out. The main
/// drops always come; each extra drop comes with extraDropChance (0..1).
/// </summary>
public class MineCfg : ConfigProperty
{
    public ZMCConst.ToolType mineType;
    public List<ResourcePack> listMainDrop = new List<ResourcePack>();
    public List<ResourcePack> listExtraDrop = new List<ResourcePack>();
    public float extraDropChance;

    public List<ResourcePack> GetMainDropList()
    {
        return listMainDrop;
    }

    /// <summary>
    /// New packs each call, so callers may change the amounts.
    /// </summary>
    public List<ResourcePack> GetDrops()
    {
        List<ResourcePack> drops = new List<ResourcePack>();
        foreach (ResourcePack rp in listMainDrop)
        {
            drops.Add(new ResourcePack(rp.objID, rp.amount));
        }
        foreach (ResourcePack rp in listExtraDrop)
        {
            if (UnityEngine.Random.Range(0f, 1f) < extraDropChance)
            {
                drops.Add(new ResourcePack(rp.objID, rp.amount));
            }
        }
        return drops;
    }
}
