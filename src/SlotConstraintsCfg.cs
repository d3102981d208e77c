using System.Collections.Generic;

/// <summary>
/// The kinds of constrained slot (weapon, food, hat...) the item may go into.
/// </summary>
public class SlotConstraintsCfg : ConfigProperty
{
    public List<ZMCConst.SlotConstraintsID> constraints = new List<ZMCConst.SlotConstraintsID>();
}
