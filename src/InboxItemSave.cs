/*
 * Adds an item amount and an expiry time to a BaseSave to make an inbox entry.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
public class InboxItemSave : BaseSave
{
    public ACValue2 amount;
    public long expiratedTime;

    /// <summary>
    /// Newtonsoft builds entries through this constructor, which leaves amount null so the JSON
    /// value can fill it.
    /// </summary>
    [JsonConstructor]
    public InboxItemSave(ZMCConst.ObjID id) : base(id)
    {
    }

    public InboxItemSave(ZMCConst.ObjID id, int amount) : base(id)
    {
        this.amount = ACValue2.Create(amount);
    }
}
