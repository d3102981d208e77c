namespace AutoGenPaths
{
    /// <summary>
    /// Resources paths of the objects' prefabs: "&lt;ObjPath&gt;/&lt;ObjID&gt;", e.g.
    /// "Weapon/StoneHatchet". Made on demand through AutoGenManagers.
    /// </summary>
    public class Mapping : UnityEngine.MonoBehaviour
    {
        public string GetPrefabResPathFor(ZMCConst.ObjID objID, ZMCConst.ObjPath objPath)
        {
            return objPath + "/" + objID;
        }
    }
}
