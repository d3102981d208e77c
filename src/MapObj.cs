/*
 * Parses mapName as an ObjID member name; Enum.Parse throws when no member matches.
 */
using UnityEngine;
using System;
using ZMCConst;

public class MapObj : MonoBehaviour
{
    public Transform upperPoint, lowerPos;
    public string mapName;

    public ObjID GetMapID()
    {
        return (ObjID)Enum.Parse(typeof(ObjID), mapName);
    }
}
