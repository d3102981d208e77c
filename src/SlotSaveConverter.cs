/*
 * Reads SlotSave JSON and treats data with no version field as version 1. Version 1 data is
 * populated normally, then its top-level amount is applied through SetAmount and the slot is
 * marked as version 2, while other versions are populated as they are. Writing serializes the slot
 * with the global base settings and emits that text raw.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class SlotSaveConverter : JsonConverter
{
    public SlotSaveConverter() { }

    public override bool CanConvert(System.Type objectType)
    {
        return (objectType == typeof(SlotSave));
    }

    public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
    {
        // The whole object is loaded first so its version can be read before the SlotSave is
        // populated.
        var jObject = JObject.Load(reader);

        int slotVersion = 1;
        if(jObject.GetValue("version") != null){
            slotVersion = jObject.Value<int>("version");
        }

        SlotSave slotSave = new SlotSave();
        if(slotVersion == 1){
            // Populate fills the matching members of the slot first, so the amount step below is
            // applied on top of those values.
            serializer.Populate(jObject.CreateReader(), slotSave);

            //Set default amount
            JToken amountToken;
            if(jObject.TryGetValue("amount", out amountToken)){
                slotSave.SetAmount(jObject.Value<int>("amount"));
            }
            // Marks the loaded object as version 2, so this conversion is not repeated for it.
            slotSave.SetVersion(2);
        }
        else
        {
            serializer.Populate(jObject.CreateReader(), slotSave);
        }

        return slotSave;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // Uses GlobalController.baseJsonSettings rather than the settings of the serializer passed
        // in, so options set on the outer serializer do not apply to the slot's output.
        writer.WriteRawValue(JsonConvert.SerializeObject(value, GlobalController.baseJsonSettings));

    }

    class SlotSaveVer1 : SlotSave
    {
        public int amount = -1;

        public SlotSaveVer1() { }

        public bool ShouldSerializeamount()
        {
            return false;
        }
    }
}
