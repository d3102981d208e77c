/*
 * Pairs an object ID with an amount, and merges lists of such packs so that each ID keeps a single
 * total.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

public class ResourcePack
{
    [JsonConverter(typeof(StringEnumConverter))]
    public ZMCConst.ObjID objID;
    public int amount;

    public ResourcePack(){}
    public ResourcePack(ZMCConst.ObjID objID, int amount)
    {
        this.objID = objID;
        this.amount = amount;
    }

    /// <summary>
    /// Two packs match only when both ID and amount are equal.
    /// </summary>
    public bool Is(ResourcePack other)
    {
        if(this.objID == other.objID && this.amount == other.amount)
        {
            return true;
        }
        return false;
    }

    public override string ToString()
    {
        return "jaldjfkl";
    }


    /// <summary>
    /// Merges other into this pack in place when the IDs match; otherwise it changes nothing and
    /// returns false.
    /// </summary>
    public bool Add(ResourcePack other){
        if (this.objID == other.objID)
        {
            amount += other.amount;
            return true;
        }
        return false;
    }

    /// <summary>
    /// For example, [Wood 2, Stone 1] combined with [Wood 3] gives [Wood 5, Stone 1]: the first
    /// Wood absorbs the later one, which is then removed.
    /// </summary>
    public static List<ResourcePack> Combine(List<ResourcePack> listA, List<ResourcePack> listB)
    {
        // Copies the list but not the packs, so merging changes the amounts of the pack objects
        // passed in through listA and listB.
        List<ResourcePack> listCombined = new List<ResourcePack>(listA);
        listCombined.AddRange(listB);
        List<ResourcePack> listToRemove = new List<ResourcePack>();

        if(listCombined.Count > 1)
        {
            for (int i = 0; i < listCombined.Count - 1; i++)
            {
                ResourcePack cur = listCombined[i];
                // A pack that was already absorbed into an earlier one is not used to absorb
                // others.
                if (listToRemove.Contains(cur))
                {
                    continue;
                }
                for (int j = i + 1; j < listCombined.Count; j++)
                {
                    ResourcePack pck = listCombined[j];
                    if (cur.Add(pck))
                    {
                        listToRemove.Add(pck);
                    }
                }
            }                  
        }

        // Contains uses reference equality here, so only the absorbed pack objects are removed,
        // not other packs with equal values.
        listCombined.RemoveAll(item => listToRemove.Contains(item));

        return listCombined;
    }
}
