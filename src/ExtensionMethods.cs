/*
 * Adds extension helpers for Animator triggers, LayerMask tests and in-place list shuffling.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ExtensionMethods
{
    public static void SetTriggerReset(this Animator self, string triggerToSet)
    {
        // Resets every other parameter and sets the named trigger; an unknown name resets all and
        // sets none.
        foreach (var item in self.parameters)
        {
            if (item.name != triggerToSet)
            {
                self.ResetTrigger(item.name);
            }
            else
            {
                self.SetTrigger(triggerToSet);

            }
        }
    }

    public static bool ContainLayer(this LayerMask mask, int layer)
    {
        // True when the layer's bit is already set, e.g. layer 8 is bit 256.
        return mask == (mask | (1 << layer));
    }

    public static void Shuffle<T>(this IList<T> ts)
    {
        var count = ts.Count;
        var last = count - 1;
        for (var i = 0; i < last; ++i)
        {
            // Random.Range with ints excludes its max, so r lies between i and count - 1.
            var r = Random.Range(i, count);
            var tmp = ts[i];
            ts[i] = ts[r];
            ts[r] = tmp;
        }
    }
}

// Fisher–Yates
