using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A vehicle's slot, as a copy of sampleItem, and its fuel. Touching the slot takes its content into
/// the inventory; an inventory item dropped on it trades places with it.
/// </summary>
public class VehicleView : Crl<VehicleView>
{
    public Transform itemContainer;
    public InventoryItem sampleItem;
    public Text fuel;

    List<SlotSave> listSlot;
    List<InventoryItem> listItem = new List<InventoryItem>();

    void Start()
    {
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), (object obj) => InventoryView.RenderSlot(listItem, obj as SlotSave), gameObject);
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnSwapDragableItem.ToString(), (object obj) => InventoryView.SwapWithInventory(obj, listSlot), gameObject);
    }

    public void Init(BaseSave bs)
    {
        listSlot = new List<SlotSave> { SavePropUtil.Ins.GetVehicleSlot(bs) };
        listItem = InventoryView.FillSlots(itemContainer, sampleItem, listItem, listSlot, InventoryView.TakeToInventory);
        fuel.text = Language.Ins.GetFormat("Fuel : {0}", SavePropUtil.Ins.GetVehicleFuel(bs) + string.Empty);
    }
}
