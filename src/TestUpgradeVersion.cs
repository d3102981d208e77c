/*
 * Builds two serializer settings with type names, indentation, and Vector3 and enum-as-string
 * converters, and both ignore JSON members that are missing from the target type. The static base
 * setting is assigned only when Start runs. The local current setting also adds SlotSaveConverter
 * and is used to serialize a Hat-constrained slot and log the JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using UnityEngine.UI;
using ZMCConst;

public class TestUpgradeVersion : MonoBehaviour {
    public TextAsset textAsset;
    public static JsonSerializerSettings baseJsonSetting;
    // Use this for initialization
    void Start () {
        baseJsonSetting = new JsonSerializerSettings();
        baseJsonSetting.TypeNameHandling = TypeNameHandling.All;
        baseJsonSetting.Formatting = Formatting.Indented;
        baseJsonSetting.Converters.Add(new Vector3Converter());
        baseJsonSetting.Converters.Add(new StringEnumConverter());
        baseJsonSetting.MissingMemberHandling = MissingMemberHandling.Ignore; // For backward compatibility

        JsonSerializerSettings currentJsonSetting = new JsonSerializerSettings();
        currentJsonSetting.TypeNameHandling = TypeNameHandling.All;
        currentJsonSetting.Formatting = Formatting.Indented;
        currentJsonSetting.Converters.Add(new Vector3Converter());
        currentJsonSetting.Converters.Add(new StringEnumConverter());
        // This converter is the only difference from baseJsonSetting.
        currentJsonSetting.Converters.Add(new SlotSaveConverter());
        currentJsonSetting.MissingMemberHandling = MissingMemberHandling.Ignore;
        // Passing Hat stores a SlotConstraints entry on the slot, so it appears in the serialized
        // JSON.
        SlotSave testData = SlotSave.Create(SlotConstraintsID.Hat);
        string jsonStr = JsonConvert.SerializeObject(testData, currentJsonSetting);
        Debug.Log("jsonStr : " + jsonStr);
    }
}
