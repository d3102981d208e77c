using System.Collections.Generic;

/// <summary>
/// The storage the player has open (a storage building or a looted container): its save, shown
/// name and slots, for StorageView to show.
/// </summary>
public class StorageCrl
{
    static StorageCrl ins;
    public static StorageCrl Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new StorageCrl();
            }
            return ins;
        }
    }

    public BaseSave storageBS;
    public string storageName;
    public List<SlotSave> listSlot;

    public void Init(BaseSave storageBS, string storageName, List<SlotSave> listSlot)
    {
        this.storageBS = storageBS;
        this.storageName = storageName;
        this.listSlot = listSlot;
    }
}
