/*
 * Describes a crafting recipe as input packs, one output pack and a duration in seconds, and
 * compares two recipes by their contents.
 */
using System.Collections.Generic;
using UnityEngine;

public class Recipe
{
    public List<ResourcePack> listInput;
    public ResourcePack output;
    public int secondNeed;

    public Recipe(List<ResourcePack> listInput, ResourcePack output, int timeSec)
    {
        this.listInput = listInput;
        this.output = output;
        secondNeed = timeSec;
    }

    /// <summary>
    /// Compares the output by ID only, not by amount, then the duration, then the inputs position
    /// by position. The same inputs listed in a different order, such as [Wood 2, Stone 1] and
    /// [Stone 1, Wood 2], do not match.
    /// </summary>
    public bool Is(Recipe otherRecipe){
        if (output.objID != otherRecipe.output.objID)
        {
            return false;
        }
        if(secondNeed != otherRecipe.secondNeed)
        {
            return false;
        }
        if(listInput.Count != otherRecipe.listInput.Count)
        {
            return false;
        }
        for (int i = 0; i < listInput.Count; i++)
        {
            if (!listInput[i].Is(otherRecipe.listInput[i]))
            {
                return false;
            }
        }

        return true;
    }
}
