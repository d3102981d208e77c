/*
 * A list of object tags; IsTag is false for an empty list.
 */
using System.Collections.Generic;

public class TagCfg : ConfigProperty
{
    public List<ZMCConst.ObjTag> listTag = new List<ZMCConst.ObjTag>();

    public bool IsTag(ZMCConst.ObjTag tag)
    {
        return listTag.Contains(tag);
    }
}
