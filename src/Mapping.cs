using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using ZMCConst;

/// <summary>
/// Display names, small icons and scene names of objects. Names come from DetailInfoCfg, scenes
/// from Resources/Mapping.json ({"scenes": {"PlayerHome": "PlayerHome"}}), icons from
/// Resources "SmallSize/&lt;id&gt;[_&lt;varID&gt;]" (a blank placeholder when missing). Made on demand
/// through AutoGenManagers.
/// </summary>
public class Mapping : MonoBehaviour
{
    public const string DATA_FILE = "Mapping";

    class MappingData
    {
        public Dictionary<ObjID, string> scenes = new Dictionary<ObjID, string>();
    }

    MappingData data;
    Dictionary<string, Sprite> dicSprite = new Dictionary<string, Sprite>();

    public static Mapping Ins
    {
        get { return AutoGenManagers<Mapping>.Ins; }
    }

    /// <summary>
    /// The config name, followed by the variation for a variation other than None/Original; the
    /// id itself when the config has no name.
    /// </summary>
    public string GetNameOfObjID(ObjID objID, BuildVarID varID = BuildVarID.None)
    {
        DetailInfoCfg detail = Config.Get<DetailInfoCfg>(objID);
        string name = detail != null ? detail.name : objID.ToString();
        if (varID != BuildVarID.None && varID != BuildVarID.Original)
        {
            name = name + " (" + varID + ")";
        }
        return name;
    }

    /// <summary>
    /// Loaded once per id and variation, then cached.
    /// </summary>
    public Sprite GetSmallSizeSpriteFrom(ObjID objID, BuildVarID varID = BuildVarID.None)
    {
        string path = "SmallSize/" + objID;
        if (varID != BuildVarID.None && varID != BuildVarID.Original)
        {
            path = path + "_" + varID;
        }
        Sprite sprite;
        if (!dicSprite.TryGetValue(path, out sprite))
        {
            sprite = Resources.Load<Sprite>(path);
            dicSprite.Add(path, sprite);
        }
        return sprite;
    }

    /// <summary>
    /// Null for an id that is not a map.
    /// </summary>
    public string GetSceneNameOfObjID(ObjID objID)
    {
        if (data == null)
        {
            data = JsonConvert.DeserializeObject<MappingData>(Resources.Load<TextAsset>(DATA_FILE).text);
        }
        string sceneName;
        data.scenes.TryGetValue(objID, out sceneName);
        return sceneName;
    }
}
