using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The player's inventory slots (not the weapon and equipment slots), one copy of sampleItem each;
/// touching an item uses it. Also holds the slot helpers the other slot views share: drawing a slot
/// and dragging one slot item onto another, which fires OnSwapDragableItem with {from, to}.
/// </summary>
public class InventoryView : Crl<InventoryView>
{
    public Transform itemContainer;
    public InventoryItem sampleItem;

    List<InventoryItem> listItem = new List<InventoryItem>();

    static DragableItem dragFrom;
    static DragableItem dragOver;

    void Start()
    {
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), (object obj) => RenderSlot(listItem, obj as SlotSave), gameObject);
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnAddInventoryList.ToString(), OnInventorySizeChange, gameObject);
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnRemoveInventoryList.ToString(), OnInventorySizeChange, gameObject);
    }

    void OnEnable()
    {
        Rebuild();
    }

    void OnInventorySizeChange(object obj)
    {
        if (gameObject.activeInHierarchy)
        {
            Rebuild();
        }
    }

    void Rebuild()
    {
        listItem = FillSlots(itemContainer, sampleItem, listItem, InventoryCrl.Ins.GetInventorySlots(), (SlotSave slot) =>
        {
            GlobalController.Ins.OnPlayerPressUse(slot);
        });
    }

    /// <summary>
    /// Destroys oldItems and makes one active copy of sample under container per slot, in order.
    /// Each copy has the slot as model, is drawn, can be dragged onto another slot item, and calls
    /// onTouch with its slot when touched.
    /// </summary>
    public static List<InventoryItem> FillSlots(Transform container, InventoryItem sample, List<InventoryItem> oldItems, List<SlotSave> listSlot, Action<SlotSave> onTouch)
    {
        foreach (InventoryItem old in oldItems)
        {
            if (old != null)
            {
                Destroy(old.gameObject);
            }
        }
        List<InventoryItem> listNew = new List<InventoryItem>();
        foreach (SlotSave slot in listSlot)
        {
            InventoryItem item = Instantiate(sample.gameObject).GetComponent<InventoryItem>();
            Utils.SetParent(item.transform, container);
            item.gameObject.SetActive(true);
            item.model = slot;
            SlotSave cpySlot = slot;
            item.SetOnTouch(() =>
            {
                if (onTouch != null)
                {
                    onTouch(cpySlot);
                }
            });
            ListenDragDrop(item);
            RenderSlot(item);
            listNew.Add(item);
        }
        return listNew;
    }

    /// <summary>
    /// Redraws the item showing this slot, if one of listItem does.
    /// </summary>
    public static void RenderSlot(List<InventoryItem> listItem, SlotSave slot)
    {
        foreach (InventoryItem item in listItem)
        {
            if (item != null && item.model == slot)
            {
                RenderSlot(item);
            }
        }
    }

    /// <summary>
    /// Icon and amount of the item's slot, plus the wear bar for items that wear out; an empty
    /// slot shows its placeholder.
    /// </summary>
    public static void RenderSlot(InventoryItem item)
    {
        SlotSave slot = item.model as SlotSave;
        if (slot.IsEmpty())
        {
            item.SetEmpty();
            return;
        }
        item.SetIcon(AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(slot.ContentSave.objID));
        item.SetAmount(slot.GetAmount());
        DurationCfg durationCfg = Config.Get<DurationCfg>(slot.ContentSave.objID);
        if (durationCfg != null)
        {
            item.SetDuration(SavePropUtil.Ins.GetItemDuration(slot.ContentSave) / durationCfg.maxDuration);
        }
        else
        {
            item.ShowDurationBar(false);
        }
    }

    /// <summary>
    /// A drag marks the dragged item; entering another item while dragging marks the target; the
    /// pointer going up on the dragged item fires OnSwapDragableItem {from, to} when a different
    /// target was marked.
    /// </summary>
    public static void ListenDragDrop(DragableItem item)
    {
        item.AddDragAction((DragableItem from, PointerEventData e) =>
        {
            dragFrom = from;
        });
        item.AddPointerEnterAction((DragableItem over, PointerEventData e) =>
        {
            if (dragFrom != null)
            {
                dragOver = over;
            }
        });
        item.AddPointerUpAction((DragableItem up, PointerEventData e) =>
        {
            DragableItem from = dragFrom;
            DragableItem to = dragOver;
            dragFrom = null;
            dragOver = null;
            if (from == up && to != null && to != from)
            {
                Evt.Ins.Fire(ZMCConst.GameEvent.OnSwapDragableItem.ToString(), new object[] { from, to });
            }
        });
    }

    /// <summary>
    /// Moves what the slot holds into the inventory. What does not fit stays in the slot, with the
    /// inventory-full notice.
    /// </summary>
    public static void TakeToInventory(SlotSave slot)
    {
        if (slot.IsEmpty())
        {
            return;
        }
        int remain = InventoryCrl.Ins.AddToInventory(slot.ContentSave, slot.GetAmount());
        List<SlotSave> listEffected = new List<SlotSave>(InventoryCrl.Ins.listSlotEffected);
        if (remain > 0)
        {
            slot.SetAmount(remain);
            Crl<Notice>.Ins.ShowNotice(ZMCConst.Const.CSTR_INV_FULL);
        }
        else
        {
            slot.SetEmpty();
        }
        listEffected.Add(slot);
        foreach (SlotSave effected in listEffected)
        {
            Evt.Ins.Fire(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), effected);
        }
        PlayerSave.Ins.ScheduleSave();
    }

    /// <summary>
    /// OnSwapDragableItem handler for a view holding listViewSlot: a drop between one of those slots
    /// and an inventory slot trades their contents, if the inventory slot can hold what comes in.
    /// Drops between two inventory slots are InventoryCrl's.
    /// </summary>
    public static void SwapWithInventory(object obj, List<SlotSave> listViewSlot)
    {
        object[] objs = (object[])obj;
        SlotSave fromSlot = (objs[0] as DragableItem).model as SlotSave;
        SlotSave toSlot = (objs[1] as DragableItem).model as SlotSave;
        if (listViewSlot == null)
        {
            return;
        }
        List<SlotSave> listInvSlot = InventoryCrl.Ins.GetAllSlots();
        SlotSave viewSlot;
        SlotSave invSlot;
        if (listViewSlot.Contains(fromSlot) && listInvSlot.Contains(toSlot))
        {
            viewSlot = fromSlot;
            invSlot = toSlot;
        }
        else if (listViewSlot.Contains(toSlot) && listInvSlot.Contains(fromSlot))
        {
            viewSlot = toSlot;
            invSlot = fromSlot;
        }
        else
        {
            return;
        }
        if (!viewSlot.IsEmpty() && !InventoryCrl.Ins.IsSlotCanContain(invSlot, viewSlot.ContentSave.objID))
        {
            return;
        }
        SlotCrl.Ins.Swap(viewSlot, invSlot);
        Evt.Ins.Fire(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), viewSlot);
        Evt.Ins.Fire(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), invSlot);
        if (invSlot == InventoryCrl.Ins.GetBackpackSlot())
        {
            InventoryCrl.Ins.CheckInventorySize(invSlot);
        }
        Evt.Ins.Fire(ZMCConst.GameEvent.OnMainPlayerInventoryChange.ToString(), new object[] { fromSlot, toSlot });
        PlayerSave.Ins.ScheduleSave();
    }
}
