using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ZMCConst;

/// <summary>
/// A slot holding an amount of one item. isEmpty becomes false only when content is assigned outside JSON parsing.
/// </summary>
public class SlotSave : PropertyContainer, ICloneable {

    BaseSave contentSave;
    [JsonProperty]
    ACValue2 acAmount = ACValue2.Create(0);
    [JsonProperty]
    int version = 1; //for version control
    [JsonProperty]
    bool isEmpty = true;

    static bool isParsingJson = false;

    public SlotSave() {

    }

    /// <summary>
    /// No constraint leaves the slot free for any item.
    /// </summary>
    public static SlotSave Create(params SlotConstraintsID[] constraints) {
        SlotSave slotSave = new SlotSave();
        if (constraints.Length > 0) {
            slotSave.AddUnique(SaveProp.SlotConstraints.ToString(), new SlotConstraints(constraints));
        }
        return slotSave;
    }

    public BaseSave ContentSave {
        get { return contentSave; }
        set {
            contentSave = value;
            // While IsParsingJson is set, isEmpty keeps the value read from JSON. Assigning null
            // never marks the slot empty; use SetEmpty for that.
            if (!isParsingJson && value != null) {
                this.isEmpty = false;
            }
        }
    }

    public int GetAmount() {
        return acAmount.Get<int>();
    }

    internal void SetAmount(int amount) {
        acAmount.Set(amount);
    }

    public static bool IsParsingJson {
        set {
            isParsingJson = value;
        }
    }

    public bool IsEmpty() {
        return isEmpty;
    }

    internal void SetEmpty() {
        isEmpty = true;
    }

    /// <summary>
    /// Shallow copy: the clone shares contentSave and the other reference fields with the original.
    /// </summary>
    public object Clone() {
        return MemberwiseClone();
    }

    public int GetVersion() {
        return version;
    }

    public void SetVersion(int val) {
        version = val;
    }
}
