/*
 * Experiment on JSON population across sibling types: a VersionOne is serialized with type names,
 * then populated onto a VersionTwo, and the result's fields are logged. Members present in the
 * JSON overwrite the target's, while those absent keep their constructor values.
 */
using UnityEngine;
using Newtonsoft.Json;
using SimpleJSON;
using Newtonsoft.Json.Converters;

/// <summary>
/// Its constructor runs before each subclass constructor, so every instance starts with common set
/// to 99 before the derived fields are set.
/// </summary>
public class VersionBase {
    public int common;
    public ACValue2 CommonAC;

    [JsonConstructor]
    public VersionBase() {
        common = 99;
        CommonAC = ACValue2.Create(99);
    }
}

public class VersionOne : VersionBase {
    public int VersionOneInt;
    public ACValue2 VersionOneAC;

    [JsonConstructor]
    public VersionOne() {
        VersionOneInt = 1;
        VersionOneAC = ACValue2.Create(1);
    }
}

public class VersionTwo : VersionBase {
    public int VersionTwoInt;
    public ACValue2 VersionTwoAC;

    [JsonConstructor]
    public VersionTwo() {
        VersionTwoInt = 2;
        VersionTwoAC = ACValue2.Create(2);
    }
}

public class JSonPop : MonoBehaviour {
    void Start() {
        JsonSerializerSettings jsonSetting = new JsonSerializerSettings();
        jsonSetting.TypeNameHandling = TypeNameHandling.All;
        jsonSetting.Formatting = Formatting.Indented;
        jsonSetting.Converters.Add(new Vector3Converter());
        jsonSetting.Converters.Add(new StringEnumConverter());

        VersionOne v1 = new VersionOne();
        string v1String = JsonConvert.SerializeObject(v1, jsonSetting);
        VersionBase vtest = new VersionTwo();
        JsonConvert.PopulateObject(v1String, vtest, jsonSetting);
        VersionTwo v2 = (VersionTwo)vtest;
        Debug.Log("ver2.common " + v2.common);
        Debug.Log("ver2.comAC.Get<int>() " + v2.CommonAC.Get<int>());
        // The JSON has no VersionTwoInt, so this still shows the 2 set by the VersionTwo
        // constructor; the JSON's VersionOneInt has no matching member on the target and is
        // skipped.
        Debug.Log("ver2.ver2Int " + v2.VersionTwoInt);
        Debug.Log("ver2.ver2AC.Get<int>() " + v2.VersionTwoAC.Get<int>());
    }
}
