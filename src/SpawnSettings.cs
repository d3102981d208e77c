using System.Collections.Generic;
using UnityEngine;
using ZMCConst;

/// <summary>
/// What a container on the land asks and holds, from its ContainerCfg: the items needed to open
/// it, whether the player performs the loot action (loot boxes), and the loot rolled from its list.
/// </summary>
public class SpawnSettings
{
    static SpawnSettings ins;
    public static SpawnSettings Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new SpawnSettings();
            }
            return ins;
        }
    }

    public List<ResourcePack> GetContainerRequirement(ObjID containerID)
    {
        ContainerCfg containerCfg = GameUtil.Ins.GetCfg<ContainerCfg>(containerID);
        return containerCfg == null ? null : containerCfg.listRequirement;
    }

    public bool IsContainerRequirePerformLoot(ObjID containerID)
    {
        TagCfg tagCfg = GameUtil.Ins.GetCfg<TagCfg>(containerID);
        return tagCfg != null && tagCfg.IsTag(ObjTag.LootBox);
    }

    /// <summary>
    /// One save per item: 1 to amount of each loot entry.
    /// </summary>
    public List<BaseSave> SpawnItem(ObjID containerID)
    {
        List<BaseSave> listItem = new List<BaseSave>();
        ContainerCfg containerCfg = GameUtil.Ins.GetCfg<ContainerCfg>(containerID);
        if (containerCfg == null)
        {
            return listItem;
        }
        foreach (ResourcePack loot in containerCfg.listLoot)
        {
            int count = Random.Range(1, loot.amount + 1);
            for (int i = 0; i < count; i++)
            {
                listItem.Add(GameUtil.Ins.CreateEmptyBS(loot.objID));
            }
        }
        return listItem;
    }
}
