using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The storage StorageCrl holds (a storage building or a looted container), drawn when the view
/// opens: its name and its slots as copies of sampleItem. Touching a slot takes its content into
/// the inventory; an inventory item dropped on a slot trades places with it.
/// </summary>
public class StorageView : Crl<StorageView>
{
    public Text title;
    public Transform itemContainer;
    public InventoryItem sampleItem;

    List<InventoryItem> listItem = new List<InventoryItem>();

    void Start()
    {
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), (object obj) => InventoryView.RenderSlot(listItem, obj as SlotSave), gameObject);
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnSwapDragableItem.ToString(), (object obj) => InventoryView.SwapWithInventory(obj, StorageCrl.Ins.listSlot), gameObject);
    }

    void OnEnable()
    {
        // Nothing to show before a storage has been opened.
        if (StorageCrl.Ins.listSlot == null)
        {
            return;
        }
        title.text = StorageCrl.Ins.storageName;
        listItem = InventoryView.FillSlots(itemContainer, sampleItem, listItem, StorageCrl.Ins.listSlot, InventoryView.TakeToInventory);
    }
}
