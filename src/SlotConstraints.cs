/*
 * Holds a list of slot constraint IDs and checks whether some or all of the given IDs are in it.
 */
using System.Collections.Generic;
using UnityEngine;


public class SlotConstraints
{
    public List<ZMCConst.SlotConstraintsID> listConstraints;

    /// <summary>
    /// Leaves listConstraints null, so Contain and ContainAll throw NullReferenceException until
    /// the list is set.
    /// </summary>
    public SlotConstraints() { }
    public SlotConstraints(params ZMCConst.SlotConstraintsID[] list)
    {
        listConstraints = new List<ZMCConst.SlotConstraintsID>(list);
    }

    /// <summary>
    /// True as soon as any given ID is present; called with no arguments, it returns false.
    /// </summary>
    public bool Contain(params ZMCConst.SlotConstraintsID[] list)
    {
        foreach (ZMCConst.SlotConstraintsID cs in list)
        {
            if (listConstraints.Contains(cs))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only if every given ID is present; an empty array returns true.
    /// </summary>
    public bool ContainAll(ZMCConst.SlotConstraintsID[] list)
    {
        foreach (ZMCConst.SlotConstraintsID cs in list)
        {
            if (!listConstraints.Contains(cs))
            {
                return false;
            }
        }
        return true;
    }

}
