/*
 * Keeps the player's slot inventory: it adds and removes item amounts across slots, checks whether
 * there is room or enough stock, swaps slots and resizes the inventory to match the equipped
 * backpack. All of it works on the one slot list from the saved inventory, reached through the
 * Inventory property. AddToInventory and Minus clear and refill the shared listSlotEffected cache,
 * so a caller must read it before the next such call. Swapping an item into or out of the backpack
 * slot, or clearing that slot, calls CheckInventorySize, which grows the list through IncreaseSize
 * or shrinks it through DecreaseSize and then fires slot events and schedules a save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryCrl : MonoBehaviour
{
    /// <summary>
    /// Loaded on first read of Inventory; every method below goes through that property, not this
    /// field.
    /// </summary>
    private InventorySave inventory;
    /// <summary>
    /// Set in Awake, so other scripts can only use it from then on.
    /// </summary>
    public static InventoryCrl Ins;
    [HideInInspector]
    public List<SlotSave> listSlotEffected = new List<SlotSave>(); // cache variable

    public InventorySave Inventory
    {
        // Asks PlayerSave for the inventory only while the cached value is null, so later calls
        // reuse the same object.
        get
        {
            if (inventory == null)
            {
                inventory = PlayerSave.Ins.GetInventory();
            }
            return inventory;
        }
    }

    void Awake()
    {
        // Takes the first InventoryCrl on this GameObject as the shared instance.
        Ins = GetComponent<InventoryCrl>();
    }

    // Use this for initialization
    void Start()
    {
        // Runs after Awake, so Ins is already set when swap events start to arrive.
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnSwapDragableItem.ToString(), OnSwapDragableItem, this.gameObject);
    }

    /// <summary>
    /// The event payload is an object array holding the dragged item first and the drop target
    /// second.
    /// </summary>
    private void OnSwapDragableItem(object obj)
    {
        object[] objs = (object[])obj;
        DragableItem fromDrag = objs[0] as DragableItem;
        DragableItem toDrag = objs[1] as DragableItem;
        SlotSave fromSlot = fromDrag.model as SlotSave;
        SlotSave toSlot = toDrag.model as SlotSave;
        bool handle = true;
        //only inventory slot can handle
        if (!Inventory.listInventorySlot.Contains(fromSlot) || !Inventory.listInventorySlot.Contains(toSlot))//không nằm trong inv
        {
            handle = false;
        }

        if (handle == false)
        {
            return;
        }
        Debug.Log("inventory crl");
        Swap(fromSlot, toSlot);
    }

    /// <summary>
    /// Wraps one pack in a list and discards the leftover list, so a caller of this overload cannot
    /// see what did not fit.
    /// </summary>
    public List<SlotSave> AddToInventory(ResourcePack res)
    {
        List<ResourcePack> remain;
        return AddToInventory(new List<ResourcePack> { res }, out remain);
    }

    /// <summary>
    /// listRemain stays null when every pack fits; otherwise it has one entry per pack with a
    /// leftover amount.
    /// </summary>
    public List<SlotSave> AddToInventory(List<ResourcePack> listRes, out List<ResourcePack> listRemain)
    {
        listRemain = null;
        List<SlotSave> listSlotEffectedAll = new List<SlotSave>();
        foreach (ResourcePack i in listRes)
        {
            BaseSave baseSave = GameUtil.Ins.CreateEmptyBS(i.objID);
            int remainAmount = AddToInventory(baseSave, i.amount);
            // The single-item call clears listSlotEffected each time, so its contents are copied
            // here before the next pack overwrites them. A slot touched by two packs is listed
            // twice.
            listSlotEffectedAll.AddRange(listSlotEffected);
            if (remainAmount > 0)
            {
                if (listRemain == null)
                {
                    listRemain = new List<ResourcePack>();
                }
                listRemain.Add(new ResourcePack(baseSave.objID, remainAmount));
            }
        }
        return listSlotEffectedAll;
    }

    /// <summary>
    /// Returns the fullest stack of this item that still has room, so stacks are topped up before
    /// new slots are used. With amounts 3, 7 and 10 and a max stack of 10, it picks 7. On equal
    /// amounts the first slot found is kept. It always returns null for non-stackable items.
    /// </summary>
    private SlotSave FindHighestAmountSlot(ZMCConst.ObjID objID, List<SlotSave> listSlotToSearch)
    {
        int maxAmount = -1;
        SlotSave foundInvSlot = null;
        InventoryInfoCfg config = Config.Get<InventoryInfoCfg>(objID);
        foreach (SlotSave i in listSlotToSearch)
        {
            if (config.stackable)
            {
                if (!i.IsEmpty())
                {
                    if (i.ContentSave.objID == objID)
                    {
                        if (i.GetAmount() > maxAmount)
                        {
                            //lay slot max amount, can < stack max
                            if (i.GetAmount() < config.maxStackCount)
                            {
                                foundInvSlot = i;
                                maxAmount = foundInvSlot.GetAmount();
                            }
                        }
                    }
                }
            }
        }
        return foundInvSlot;
    }

    /// <summary>
    /// Fills partial stacks first, then empty slots, and returns the amount that did not fit.
    /// Example with max stack 10 and one stack of 7, adding 25: the stack goes to 10 (22 left),
    /// then empty slots take 10, 10 and 2.
    /// </summary>
    public int AddToInventory(BaseSave baseSave, int count)
    {
        listSlotEffected.Clear();
        int remainAmount = count;
        // Partial stacks are looked for only among slots that are not main weapon, sub or
        // equipment slots.
        List<SlotSave> listSlot = GetInventorySlots();
        InventoryInfoCfg config = Config.Get<InventoryInfoCfg>(baseSave.objID);
        int loopCount = 0;
        while (remainAmount > 0)
        {
            loopCount++;
            // Stops after 100 passes and returns whatever is left, even if room remains.
            if (loopCount > 100)
            {
                return remainAmount;
            }
            SlotSave toEffectSlot = FindHighestAmountSlot(baseSave.objID, listSlot);
            if (toEffectSlot != null)
            {
                int oldAmount = toEffectSlot.GetAmount();
                // The lower clamp bound is the current amount, so a stack can only grow, and never
                // past maxStackCount.
                toEffectSlot.SetAmount(
                    Mathf.Clamp(toEffectSlot.GetAmount() + remainAmount, toEffectSlot.GetAmount(), config.maxStackCount)
                );
                int amountChanged = toEffectSlot.GetAmount() - oldAmount;
                remainAmount -= amountChanged;
                listSlotEffected.Add(toEffectSlot);
            }
            else
            {
                // Empty slots come from the whole list, limited to slots with no constraints.
                SlotSave emptyInvSlot = GetEmptyInventorySlot();
                if (emptyInvSlot == null)
                {
                    return remainAmount;
                }
                else
                {
                    emptyInvSlot.ContentSave = baseSave;
                    int oldAmount = 0;
                    // A non-stackable item takes one slot per unit.
                    int maxStack = config.stackable ? config.maxStackCount : 1;
                    emptyInvSlot.SetAmount(
                        Mathf.Clamp(emptyInvSlot.GetAmount() + remainAmount, 0, maxStack)
                    );
                    int amountChanged = emptyInvSlot.GetAmount() - oldAmount;
                    remainAmount -= amountChanged;
                    listSlotEffected.Add(emptyInvSlot);
                }
            }
        }
        return remainAmount;
    }

    /// <summary>
    /// Simulates the additions on copies of the slot amounts and leaves the real slots unchanged.
    /// </summary>
    public bool CanContainEnough(List<ResourcePack> listRes)
    {
        List<SlotSave> listSlot = GetInventorySlots();
        // Empty slots are marked with ObjID.None so that later steps can claim them.
        List<ResourcePack> copiedListSlot = new List<ResourcePack>();
        foreach (SlotSave invSlot in listSlot)
        {
            if (invSlot.IsEmpty())
            {
                // ResourcePack is changed through foreach variables below, so it is a reference
                // type; each pack therefore sees the room that earlier packs used up.
                copiedListSlot.Add(new ResourcePack(ZMCConst.ObjID.None, 0));
            }
            else
            {
                copiedListSlot.Add(new ResourcePack(invSlot.ContentSave.objID, invSlot.GetAmount()));
            }
        }
        foreach (ResourcePack res in listRes)
        {
            int remainAmount = res.amount;
            InventoryInfoCfg config = GameUtil.Ins.GetCfg<InventoryInfoCfg>(res.objID);
            List<ResourcePack> listHaveMaxStack = new List<ResourcePack>();
            foreach (ResourcePack copiedRes in copiedListSlot)
            {
                if (copiedRes.objID == ZMCConst.ObjID.None)
                    continue;
                if (copiedRes.objID == res.objID)
                {
                    listHaveMaxStack.Add(copiedRes);
                }
            }
            // Unlike AddToInventory, existing stacks are topped up in list order rather than
            // fullest first.
            foreach (ResourcePack haveMaxStackRes in listHaveMaxStack)
            {
                if (config.stackable)
                {
                    int oldAmount = haveMaxStackRes.amount;
                    haveMaxStackRes.amount = Mathf.Clamp(
                        haveMaxStackRes.amount + remainAmount, haveMaxStackRes.amount, config.maxStackCount
                    );
                    int amountChanged = haveMaxStackRes.amount - oldAmount;
                    remainAmount -= amountChanged;
                    if (remainAmount == 0)
                    {
                        break;
                    }
                }
            }
            if (remainAmount > 0)
            {
                foreach (ResourcePack copiedRes in copiedListSlot)
                {
                    if (copiedRes.objID == ZMCConst.ObjID.None)
                    {
                        copiedRes.objID = res.objID;
                        int oldAmount = copiedRes.amount;
                        int maxStack = config.stackable ? config.maxStackCount : 1;
                        copiedRes.amount = Mathf.Clamp(
                            copiedRes.amount + remainAmount, copiedRes.amount, maxStack
                        );
                        int amountChanged = copiedRes.amount - oldAmount;
                        remainAmount -= amountChanged;
                        if (remainAmount == 0)
                        {
                            break;
                        }
                    }
                }
            }
            // One pack that cannot fit fails the whole check, even if later packs would fit.
            if (remainAmount > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Counts only empty slots, each as a full stack of maxStackCount. With 3 empty slots and a max
    /// of 20 the capacity is 60. Room left in partial stacks is not counted.
    /// </summary>
    public bool CanContainEnough(InboxItemSave item)
    {
        InventoryInfoCfg baseConfig = GameUtil.Ins.GetCfg<InventoryInfoCfg>(item.objID);
        List<SlotSave> listSlot = GetInventorySlots();
        int emptyCapacity = 0;
        foreach (SlotSave invSlot in listSlot)
        {
            if (invSlot.IsEmpty())
            {
                emptyCapacity += baseConfig.maxStackCount;
            }
        }
        if (emptyCapacity >= item.amount.Get<int>())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the first empty slot with no constraints, or null.
    /// </summary>
    public SlotSave GetEmptyInventorySlot()
    {
        foreach (SlotSave i in Inventory.listInventorySlot)
        {
            if (i.IsEmpty())
            {
                SlotConstraints constraints = SavePropUtil.Ins.GetSlotConstraints(i);
                if (constraints == null)
                {
                    // The amount is reset to 0 because AddToInventory treats the slot's old amount
                    // as 0.
                    i.SetAmount(0);
                    return i;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Empties every slot not in keepSlots. If that includes the backpack slot, the inventory
    /// shrinks back to its initial size.
    /// </summary>
    internal void ClearInventory(List<SlotSave> keepSlots = null)
    {
        List<SlotSave> listInvSlot = InventoryCrl.Ins.GetAllSlots();
        SlotSave clearedBackpackSlot = null;
        SlotSave backpackSlot = GetBackpackSlot();
        foreach (SlotSave invSlot in listInvSlot)
        {
            if (keepSlots == null || !keepSlots.Contains(invSlot))
            {
                invSlot.SetEmpty();
                if (invSlot == backpackSlot)
                {
                    clearedBackpackSlot = invSlot;
                }
            }
        }
        if (clearedBackpackSlot != null)
        {
            CheckInventorySize(clearedBackpackSlot);
        }
    }

    /// <summary>
    /// Each requirement is compared on its own, so two packs with the same objID are not summed.
    /// </summary>
    public bool IsSufficient(List<SlotSave> listToSearch, List<ResourcePack> listReqUniqueElement)
    {
        foreach (ResourcePack req in listReqUniqueElement)
        {
            int count = GetCountFor(listToSearch, req.objID);
            if (count < req.amount)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Hand requirements are always treated as met. Counts include equipment and weapon slots.
    /// </summary>
    public bool IsSufficient(params ResourcePack[] requires)
    {
        foreach (ResourcePack req in requires)
        {
            if (req.objID == ZMCConst.ObjID.Hand)
            {
                continue;
            }
            int count = GetCountFor(req.objID);
            if (count < req.amount)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Appends unconstrained slots to the end of the list and returns them for the add event.
    /// </summary>
    public List<SlotSave> IncreaseSize(int size)
    {
        List<SlotSave> listEffect = new List<SlotSave>();
        for (int i = 0; i < size; i++)
        {
            SlotSave inventorySlot = SlotSave.Create(new ZMCConst.SlotConstraintsID[0]);
            listEffect.Add(inventorySlot);
            Inventory.listInventorySlot.Add(inventorySlot);
        }
        return listEffect;
    }

    /// <summary>
    /// Removes up to size slots from the end of the list. Both callers pass a positive size.
    /// </summary>
    public List<SlotSave> DecreaseSize(int size)
    {
        List<SlotSave> toMoveOutSlot = new List<SlotSave>();
        int count = 0;
        for (int i = Inventory.listInventorySlot.Count - 1; i >= 0; i--)
        {
            toMoveOutSlot.Add(Inventory.listInventorySlot[i]);
            count++;
            if (count == size)
            {
                break;
            }
        }
        //xóa các slot đó đi
        foreach (SlotSave slot in toMoveOutSlot)
        {
            // Slots are taken out of the list before their contents are added back, so nothing is
            // put back into a slot that is being removed.
            Inventory.listInventorySlot.Remove(slot);
        }
        // quăng các slot đó vào slot còn lại
        foreach (SlotSave s in toMoveOutSlot)
        {
            if (s.ContentSave != null)
            {
                // This calls AddToInventory, which overwrites listSlotEffected. What does not fit
                // waits in the inbox.
                int rest = AddToInventory(s.ContentSave, s.GetAmount());
                if (rest > 0)
                {
                    PlayerSave.Ins.SendToInbox(new List<ResourcePack> { new ResourcePack(s.ContentSave.objID, rest) });
                }
            }
        }
        return toMoveOutSlot;
    }

    /// <summary>
    /// By default returns the smallest matching stack, with the first one winning ties. With stacks
    /// of 5, 2 and 8 it returns 2. When more than one slot matches and lowAmountPriority is false,
    /// it returns the first match.
    /// </summary>
    private SlotSave GetSlot(ZMCConst.ObjID objID, bool lowAmountPriority = true)
    {
        List<SlotSave> found = Inventory.listInventorySlot.FindAll(slot =>
        {
            return !slot.IsEmpty() && slot.ContentSave.objID == objID;
        });
        if (found.Count > 1 && lowAmountPriority)
        {
            SlotSave slotLowestAmount = found[0];
            foreach (var item in found)
            {
                if (item.GetAmount() < slotLowestAmount.GetAmount())
                {
                    slotLowestAmount = item;
                }
            }
            return slotLowestAmount;
        }
        else if (found.Count > 0)
        {
            //priority first slot
            return found[0];
        }
        return null;
    }

    public List<SlotSave> GetListSlot(ZMCConst.ObjID objID)
    {
        List<SlotSave> found = new List<SlotSave>();
        foreach (SlotSave slot in Inventory.listInventorySlot)
        {
            if (!slot.IsEmpty() && slot.ContentSave.objID == objID)
            {
                found.Add(slot);
            }
        }
        return found;
    }

    /// <summary>
    /// Matches by reference to the BaseSave object, not by objID.
    /// </summary>
    public SlotSave GetSlot(BaseSave baseSave)
    {
        foreach (SlotSave slot in Inventory.listInventorySlot)
        {
            if (!slot.IsEmpty() && slot.ContentSave == baseSave)
            {
                return slot;
            }
        }
        return null;
    }

    /// <summary>
    /// Every slot except the main weapon slot, the sub slot and the five equipment slots.
    /// </summary>
    public List<SlotSave> GetInventorySlots()
    {
        List<SlotSave> foundInvSlot = new List<SlotSave>();
        List<SlotSave> all = GetAllSlots();
        List<SlotSave> listEquipment = GetListEquipmentSlots();
        foreach (SlotSave slot in all)
        {
            // Both lookups run again for every slot in the loop.
            if (slot == GetMainWeaponSlot() || slot == GetSubSlot())
            {
                //main sub slot
                continue;
            }
            if (listEquipment.Contains(slot))
            {
                continue;
            }
            foundInvSlot.Add(slot);
        }
        return foundInvSlot;
    }

    /// <summary>
    /// Returns the first slot whose constraints include all the given IDs; a null or empty argument
    /// gives null.
    /// </summary>
    public SlotSave GetSlotContainAll(params ZMCConst.SlotConstraintsID[] constraintsList)
    {
        if (constraintsList == null || constraintsList.Length == 0)
        {
            return null;
        }
        foreach (SlotSave invSlot in Inventory.listInventorySlot)
        {
            SlotConstraints constraints = SavePropUtil.Ins.GetSlotConstraints(invSlot);
            if (constraints != null)
            {
                if (constraints.ContainAll(constraintsList))
                {
                    return invSlot;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Takes from the smallest stack first until the amount is gone. Needing 7 from stacks of 2 and
    /// 5, it empties the 2 and then the 5. Callers are expected to check IsSufficient first,
    /// because GetSlot returns null once no stack of the item is left.
    /// </summary>
    public void Minus(params ResourcePack[] resPacks)
    {
        listSlotEffected.Clear();
        foreach (ResourcePack res in resPacks)
        {
            int remainRemove = res.amount;
            while (remainRemove > 0)
            {
                SlotSave invSlot = GetSlot(res.objID);
                int amountToMinus = Mathf.Min(invSlot.GetAmount(), remainRemove);
                invSlot.SetAmount(invSlot.GetAmount() - amountToMinus);
                remainRemove -= amountToMinus;
                if (invSlot.GetAmount() <= 0)
                {
                    invSlot.SetEmpty();
                }
                listSlotEffected.Add(invSlot);
            }
        }
    }

    /// <summary>
    /// Takes each whole amount from a single slot: prioritySlot while it is non-empty, else the
    /// smallest stack. The list returned is the shared listSlotEffected, which the next
    /// AddToInventory or Minus clears.
    /// </summary>
    public List<SlotSave> Minus(SlotSave prioritySlot = null, params ResourcePack[] resPacks)
    {
        listSlotEffected.Clear();
        foreach (ResourcePack res in resPacks)
        {
            SlotSave invSlot = null;
            if (prioritySlot != null && !prioritySlot.IsEmpty())
            {
                invSlot = prioritySlot;
            }
            else
            {
                invSlot = GetSlot(res.objID);
            }
            invSlot.SetAmount(invSlot.GetAmount() - res.amount);
            if (invSlot.GetAmount() <= 0)
            {
                invSlot.SetEmpty();
            }
            listSlotEffected.Add(invSlot);
        }
        return listSlotEffected;
    }

    /// <summary>
    /// Counts only unconstrained slots; CheckInventorySize compares this figure with the initial
    /// size.
    /// </summary>
    public int GetInventoryCount()
    {
        int count = 0;
        foreach (SlotSave i in Inventory.listInventorySlot)
        {
            SlotConstraints constraints = SavePropUtil.Ins.GetSlotConstraints(i);
            if (constraints == null)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Searches all slots, including equipped ones.
    /// </summary>
    public int GetCountFor(ZMCConst.ObjID objID)
    {
        return GetCountFor(GetAllSlots(), objID);
    }

    public int GetCountFor(List<SlotSave> listToSearch, ZMCConst.ObjID objID)
    {
        int total = 0;
        foreach (SlotSave invSlot in listToSearch)
        {
            if (!invSlot.IsEmpty())
            {
                if (invSlot.ContentSave.objID == objID)
                {
                    total += invSlot.GetAmount();
                }
            }
        }
        return total;
    }

    /// <summary>
    /// The slot must hold an item, because its objID selects the config.
    /// </summary>
    internal bool IsSlotFull(SlotSave outputSlot)
    {
        InventoryInfoCfg config = Config.Get<InventoryInfoCfg>(outputSlot.ContentSave.objID);
        if (outputSlot.GetAmount() >= config.maxStackCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Unconstrained slots accept anything. A constrained slot accepts only items that have a
    /// SlotConstraintsCfg whose constraints it contains.
    /// </summary>
    public bool IsSlotCanContain(SlotSave invSlot, ZMCConst.ObjID objID)
    {
        SlotConstraints constraints = SavePropUtil.Ins.GetSlotConstraints(invSlot);
        if (constraints != null)
        {
            SlotConstraintsCfg fConstraints = Config.Get<SlotConstraintsCfg>(objID);
            if (fConstraints == null)
            {
                return false;
            }
            else if (constraints.Contain(fConstraints.constraints.ToArray()))
            {
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// fromSlot must hold an item. Both directions are checked, and the reverse check is skipped
    /// when toSlot is empty.
    /// </summary>
    public void Swap(SlotSave fromSlot, SlotSave toSlot)
    {
        bool ok = true;
        if (!IsSlotCanContain(toSlot, fromSlot.ContentSave.objID))
        {
            ok = false;
        }
        if (!toSlot.IsEmpty() && !IsSlotCanContain(fromSlot, toSlot.ContentSave.objID))
        {
            ok = false;
        }
        if (ok)
        {
            SlotCrl.Ins.Swap(fromSlot, toSlot);
            Evt.Ins.Fire(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), fromSlot);
            Evt.Ins.Fire(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), toSlot);
            PlayerSave.Ins.ScheduleSave();
        }
        // The backpack check and the change event run even when the swap was refused.
        SlotSave backpackSlot = GetBackpackSlot();
        if (toSlot == backpackSlot)
        {
            CheckInventorySize(toSlot);
        }
        else if (fromSlot == backpackSlot)
        {
            CheckInventorySize(fromSlot);
        }
        Evt.Ins.Fire(ZMCConst.GameEvent.OnMainPlayerInventoryChange.ToString(), fromSlot, toSlot);
    }

    /// <summary>
    /// Makes the unconstrained slot count match the backpack in changeSlot. With an initial size of
    /// 20 and a backpack adding 10, the target is 30, so at 24 slots it adds 6. An empty changeSlot
    /// sets the target back to the initial size.
    /// </summary>
    public void CheckInventorySize(SlotSave changeSlot)
    {
        int curSize = GetInventoryCount();
        if (changeSlot.IsEmpty())
        {
            if (curSize > Config.initInvSize)
            {
                List<SlotSave> removedSlot = DecreaseSize(curSize - Config.initInvSize);
                Evt.Ins.Fire(ZMCConst.GameEvent.OnRemoveInventoryList.ToString(), removedSlot);
                // Every remaining slot is refreshed because DecreaseSize may have moved items into
                // any of them.
                foreach (SlotSave invSlot in Inventory.listInventorySlot)
                {
                    Evt.Ins.Fire(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), invSlot);
                }
            }
        }
        else
        {
            BackpackCfg backpack = Config.Get<BackpackCfg>(changeSlot.ContentSave.objID);
            int newSize = Config.initInvSize + backpack.addSlot;
            if (curSize < newSize)
            {
                List<SlotSave> listNewInSlot = IncreaseSize(newSize - curSize);
                Evt.Ins.Fire(ZMCConst.GameEvent.OnAddInventoryList.ToString(), listNewInSlot);
            }
            else if (curSize > newSize)
            {
                List<SlotSave> removedSlot = DecreaseSize(curSize - newSize);
                Evt.Ins.Fire(ZMCConst.GameEvent.OnRemoveInventoryList.ToString(), removedSlot);
                foreach (SlotSave invSlot in Inventory.listInventorySlot)
                {
                    Evt.Ins.Fire(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), invSlot);
                }
            }
        }
        PlayerSave.Ins.ScheduleSave();
    }

    /// <summary>
    /// Checks all slots, including equipment and weapon slots.
    /// </summary>
    public bool IsEmpty()
    {
        foreach (SlotSave itemSlot in GetAllSlots())
        {
            if (!itemSlot.IsEmpty())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True only when the main weapon slot is empty and the sub slot holds an item that has a
    /// DmgCfg.
    /// </summary>
    public bool IsSubSlotReplaceMainWeapon()
    {
        SlotSave mainSlot = GetMainWeaponSlot();
        if (mainSlot.IsEmpty())
        {
            SlotSave subSlot = GetSubSlot();
            if (!subSlot.IsEmpty() && Config.Get<DmgCfg>(subSlot.ContentSave.objID) != null)
            {
                //ko gun->sub slot
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Always has five entries; an entry is null when no slot has that constraint.
    /// </summary>
    public List<SlotSave> GetListEquipmentSlots()
    {
        return new List<SlotSave>
        {
            GetHatSlot(),
            GetTopSlot(),
            GetBottomSlot(),
            GetShoeSlot(),
            GetBackpackSlot()
        };
    }

    /// <summary>
    /// The slot whose constraints include both Food and Weapon.
    /// </summary>
    public SlotSave GetSubSlot()
    {
        return GetSlotContainAll(ZMCConst.SlotConstraintsID.Food, ZMCConst.SlotConstraintsID.Weapon);
    }

    /// <summary>
    /// Returns the first slot in list order whose constraints include Weapon.
    /// </summary>
    public SlotSave GetMainWeaponSlot()
    {
        return GetSlotContainAll(ZMCConst.SlotConstraintsID.Weapon);
    }

    public SlotSave GetBackpackSlot()
    {
        return GetSlotContainAll(ZMCConst.SlotConstraintsID.Backpack);
    }

    public SlotSave GetHatSlot()
    {
        return GetSlotContainAll(ZMCConst.SlotConstraintsID.Hat);
    }

    public SlotSave GetTopSlot()
    {
        return GetSlotContainAll(ZMCConst.SlotConstraintsID.Top);
    }

    public SlotSave GetBottomSlot()
    {
        return GetSlotContainAll(ZMCConst.SlotConstraintsID.Bottom);
    }

    public SlotSave GetShoeSlot()
    {
        return GetSlotContainAll(ZMCConst.SlotConstraintsID.Shoe);
    }

    /// <summary>
    /// Returns the live list itself, so changes made by callers change the inventory.
    /// </summary>
    public List<SlotSave> GetAllSlots()
    {
        return Inventory.listInventorySlot;
    }
}
