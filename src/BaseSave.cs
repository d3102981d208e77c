/*
 * A save record identified by an ObjID, which JSON stores as the enum name, and which can be
 * copied shallowly through ICloneable.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

public class BaseSave : PropertyContainer, ICloneable
{

    [JsonConverter(typeof(StringEnumConverter))]
    public ZMCConst.ObjID objID;

    public BaseSave(ZMCConst.ObjID id)
    {
        // Passing None skips the assignment, so objID keeps the enum's default value.
        if(id == ZMCConst.ObjID.None){
            return;
        }
        objID = id;
    }



    public object Clone()
    {
        // MemberwiseClone copies references, so the clone shares any nested objects with the
        // original.
        return this.MemberwiseClone();
    }
}
