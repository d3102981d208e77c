/*
 * Builds a new inventory: a number of unconstrained slots followed by a fixed run of equipment
 * slots that carry constraints.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventorySave
{    
    public List<SlotSave> listInventorySlot;

    public InventorySave(){}
    public static InventorySave Create(int slotCount)
    {
        InventorySave invSave = new InventorySave();
        invSave.listInventorySlot = new List<SlotSave>();

        // Each of these slots gets an empty constraint array, so none of them is limited to a
        // category.
        for(int i = 0; i < slotCount; i++){
            SlotSave slotSave = SlotSave.Create(new ZMCConst.SlotConstraintsID[0]);
            invSave.listInventorySlot.Add(slotSave);
        }


        // The seven constrained slots always come after the general ones, so Create(20) gives 27
        // slots, with indices 20 to 26 holding Hat, Top, Bottom, Shoe, Weapon, Backpack, and a
        // final slot that allows Weapon or Food.
        invSave.listInventorySlot.Add(SlotSave.Create(ZMCConst.SlotConstraintsID.Hat));
        invSave.listInventorySlot.Add(SlotSave.Create(ZMCConst.SlotConstraintsID.Top));
        invSave.listInventorySlot.Add(SlotSave.Create(ZMCConst.SlotConstraintsID.Bottom));
        invSave.listInventorySlot.Add(SlotSave.Create(ZMCConst.SlotConstraintsID.Shoe));
        invSave.listInventorySlot.Add(SlotSave.Create(ZMCConst.SlotConstraintsID.Weapon));
        invSave.listInventorySlot.Add(SlotSave.Create(ZMCConst.SlotConstraintsID.Backpack));
        invSave.listInventorySlot.Add(SlotSave.Create(ZMCConst.SlotConstraintsID.Weapon, ZMCConst.SlotConstraintsID.Food));

        return invSave;
    }

}
