using System;
using System.Collections.Generic;
using UnityEngine;
using ZMCConst;

/// <summary>
/// Config lookups, item and slot helpers, and the game clock. Plain lazily created instance.
/// </summary>
public class GameUtil
{
    static GameUtil ins;
    public static GameUtil Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new GameUtil();
            }
            return ins;
        }
    }

    long cachedNetTime = -1;        // unix seconds when the clock was read
    float cachedAtRealtime;         // Time.realtimeSinceStartup at that moment

    public T GetCfg<T>(ObjID objID) where T : ConfigProperty
    {
        return Config.Get<T>(objID);
    }

    /// <summary>
    /// A config entry kept on the save itself (SaveProp.List_Config) wins over the one of its
    /// objID. Null save gives null.
    /// </summary>
    public T GetCfg<T>(BaseSave bs) where T : ConfigProperty
    {
        if (bs == null)
        {
            return null;
        }
        List<ConfigProperty> ownCfgs = bs.Get<List<ConfigProperty>>(SaveProp.List_Config.ToString());
        if (ownCfgs != null)
        {
            T own = Config.Find<T>(ownCfgs);
            if (own != null)
            {
                return own;
            }
        }
        return Config.Get<T>(bs.objID);
    }

    /// <summary>
    /// A fresh save of that id; HP, wear and slots are created from config on first read
    /// (SavePropUtil).
    /// </summary>
    public BaseSave CreateEmptyBS(ObjID objID)
    {
        return new BaseSave(objID);
    }

    /// <summary>
    /// Adds count of bs to the slots: stacks of the same id below maxStackCount first (fullest
    /// first), then empty unconstrained slots, then new slots added to the end of the list, so
    /// everything fits. Items without InventoryInfoCfg do not stack. Extra slots get their own
    /// save of the same id.
    /// </summary>
    public void AddToListSlot(BaseSave bs, int count, List<SlotSave> listSlot)
    {
        InventoryInfoCfg cfg = GetCfg<InventoryInfoCfg>(bs.objID);
        int maxStack = (cfg != null && cfg.stackable) ? cfg.maxStackCount : 1;
        int remain = count;
        bool bsUsed = false;
        while (remain > 0)
        {
            SlotSave target = null;
            foreach (SlotSave slot in listSlot)
            {
                if (!slot.IsEmpty() && slot.ContentSave.objID == bs.objID && slot.GetAmount() < maxStack)
                {
                    if (target == null || slot.GetAmount() > target.GetAmount())
                    {
                        target = slot;
                    }
                }
            }
            if (target == null)
            {
                target = listSlot.Find(slot => slot.IsEmpty() && SavePropUtil.Ins.GetSlotConstraints(slot) == null);
                if (target == null)
                {
                    target = SlotSave.Create();
                    listSlot.Add(target);
                }
                target.ContentSave = bsUsed ? CreateEmptyBS(bs.objID) : bs;
                bsUsed = true;
                target.SetAmount(0);
            }
            int added = Mathf.Min(maxStack - target.GetAmount(), remain);
            target.SetAmount(target.GetAmount() + added);
            remain -= added;
        }
    }

    /// <summary>
    /// The first filled slot holding a tool of that kind: the main weapon slot first, then the
    /// sub slot, then the rest in inventory order. Null when none.
    /// </summary>
    public SlotSave GetToolFromInventory(ToolType toolType)
    {
        List<SlotSave> listSearch = new List<SlotSave>();
        listSearch.Add(InventoryCrl.Ins.GetMainWeaponSlot());
        listSearch.Add(InventoryCrl.Ins.GetSubSlot());
        listSearch.AddRange(InventoryCrl.Ins.GetAllSlots());
        foreach (SlotSave slot in listSearch)
        {
            if (slot == null || slot.IsEmpty())
            {
                continue;
            }
            ToolCfg toolCfg = GetCfg<ToolCfg>(slot.ContentSave);
            if (toolCfg != null && toolCfg.toolType == toolType)
            {
                return slot;
            }
        }
        return null;
    }

    /// <summary>
    /// The masterTF of the first ColliderDelegate found on tf or one of its parents, else null.
    /// </summary>
    public Transform GetMasterTF(Transform tf)
    {
        for (Transform cur = tf; cur != null; cur = cur.parent)
        {
            ColliderDelegate cd = cur.GetComponent<ColliderDelegate>();
            if (cd != null)
            {
                return cd.masterTF;
            }
        }
        return null;
    }

    /// <summary>
    /// How many may be built and which tag they are counted by; -1 when there is no limit.
    /// </summary>
    public int GetBuildLimit(ObjID objID, out ObjTag limitTag)
    {
        BuildLimitCfg cfg = GetCfg<BuildLimitCfg>(objID);
        if (cfg == null)
        {
            limitTag = default(ObjTag);
            return -1;
        }
        limitTag = cfg.limitTag;
        return cfg.limit;
    }

    /// <summary>
    /// Opens a dialog with the item's name and description; its close button hides it.
    /// </summary>
    public void ShowItemIDetail(ObjID objID)
    {
        DetailInfoCfg detail = GetCfg<DetailInfoCfg>(objID);
        DialogContainer dialog = DialogController.Ins.CreateDialogContainer();
        DialogController.Ins.Show(dialog.transform);
        dialog.SetTitle(Language.Ins.Get(detail.name));
        dialog.SetDesc(Language.Ins.Get(detail.GetDesc()));
        dialog.btnOpen.gameObject.SetActive(false);
        dialog.btnClose.SetAction((object w) =>
        {
            DialogController.Ins.Hide(dialog.transform);
        });
    }

    /// <summary>
    /// No time server here: answers at once with the game clock (see GetCachedNetTime).
    /// </summary>
    public void GetNetworkTime(Action<DateTime> callback)
    {
        callback(DateTimeOffset.FromUnixTimeSeconds(GetCachedNetTime()).UtcDateTime);
    }

    /// <summary>
    /// Unix seconds: the device clock read once, advanced by the time the game has run since.
    /// </summary>
    public long GetCachedNetTime()
    {
        // Read again when the run clock went back (the engine was restarted).
        if (cachedNetTime == -1 || Time.realtimeSinceStartup < cachedAtRealtime)
        {
            cachedNetTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            cachedAtRealtime = Time.realtimeSinceStartup;
        }
        return cachedNetTime + (long)(Time.realtimeSinceStartup - cachedAtRealtime);
    }
}
