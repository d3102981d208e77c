using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A production building's slots as copies of sampleItem: its recipe inputs, its fuel slot when it
/// burns fuel, then its output. Touching a slot takes its content into the inventory; an inventory
/// item dropped on a slot trades places with it.
/// </summary>
public class ProductionView : Crl<ProductionView>
{
    public Transform itemContainer;
    public InventoryItem sampleItem;

    List<SlotSave> listSlot;
    List<InventoryItem> listItem = new List<InventoryItem>();

    void Start()
    {
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), (object obj) => InventoryView.RenderSlot(listItem, obj as SlotSave), gameObject);
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnSwapDragableItem.ToString(), (object obj) => InventoryView.SwapWithInventory(obj, listSlot), gameObject);
    }

    public void Init(BaseSave bs)
    {
        listSlot = new List<SlotSave>(SavePropUtil.Ins.GetListProductionInputSlot(bs));
        SlotSave fuelSlot = SavePropUtil.Ins.GetProductionFuelSlot(bs);
        if (fuelSlot != null)
        {
            listSlot.Add(fuelSlot);
        }
        listSlot.Add(SavePropUtil.Ins.GetProductionOutputSlot(bs));
        listItem = InventoryView.FillSlots(itemContainer, sampleItem, listItem, listSlot, InventoryView.TakeToInventory);
    }
}
