using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using ZMCConst;

/// <summary>
/// Game settings, and per ObjID the list of its config entries (one of each kind), read from the
/// data file Resources/Config.json. The entries are written with their type, e.g.
/// "$type": "HPConfig, Game".
/// </summary>
public static class Config
{
    public const string DATA_FILE = "Config";

    public static int startCoin = 100;
    public static int initInvSize = 12;
    public static int leaveForWorldMapSec = 5;
    public static int energyRestoreTimePerUnit = 300;
    public static int zombieHordAtkInterval = 3600;
    public static int zombieHordAtkDuration = 120;
    public static ACValue2 coinToResetSkill = ACValue2.Create<int>(50);
    public static ACValue2 skillPointAddPerLevel = ACValue2.Create<int>(2);

    static Dictionary<ObjID, List<ConfigProperty>> dicConfig;

    /// <summary>
    /// Replaces whatever was loaded before.
    /// </summary>
    public static void LoadFromDisk()
    {
        TextAsset data = Resources.Load<TextAsset>(DATA_FILE);
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.TypeNameHandling = TypeNameHandling.Auto;
        settings.Converters.Add(new StringEnumConverter());
        dicConfig = JsonConvert.DeserializeObject<Dictionary<ObjID, List<ConfigProperty>>>(data.text, settings);
    }

    /// <summary>
    /// The entry of type T (or a subclass) of that id, or null. The data is loaded on first use.
    /// </summary>
    public static T Get<T>(ObjID objID) where T : ConfigProperty
    {
        List<ConfigProperty> list;
        if (Dic().TryGetValue(objID, out list))
        {
            return Find<T>(list);
        }
        return null;
    }

    /// <summary>
    /// Every id holding an entry of type T, in data file order.
    /// </summary>
    public static Dictionary<ObjID, T> GetListConfig<T>() where T : ConfigProperty
    {
        Dictionary<ObjID, T> res = new Dictionary<ObjID, T>();
        foreach (var kv in Dic())
        {
            T cfg = Find<T>(kv.Value);
            if (cfg != null)
            {
                res.Add(kv.Key, cfg);
            }
        }
        return res;
    }

    public static T Find<T>(List<ConfigProperty> list) where T : ConfigProperty
    {
        foreach (ConfigProperty cfg in list)
        {
            if (cfg is T)
            {
                return (T)cfg;
            }
        }
        return null;
    }

    static Dictionary<ObjID, List<ConfigProperty>> Dic()
    {
        if (dicConfig == null)
        {
            LoadFromDisk();
        }
        return dicConfig;
    }
}
