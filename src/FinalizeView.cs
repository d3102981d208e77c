using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a placeholder still needs to become its final structure: one RequireItem per build
/// material, showing the amount put in against the amount required. Touching a row puts in what
/// the inventory has of that material, up to the amount required. When every row is full,
/// OnFinalizeComplete fires with {final objID, placeholder save} and the view closes.
/// </summary>
public class FinalizeView : Crl<FinalizeView>
{
    public Transform itemContainer;

    BaseSave placeholderBS;
    ZMCConst.ObjID finalizeID;
    List<SlotSave> listSlot;
    List<ResourcePack> listRequire;
    List<RequireItem> listItem = new List<RequireItem>();

    public void Init(BaseSave bs)
    {
        placeholderBS = bs;
        finalizeID = GameUtil.Ins.GetCfg<FinalizeCfg>(bs).finalizeID;
        listRequire = GameUtil.Ins.GetCfg<DetailInfoCfg>(finalizeID).listBuildMaterials;
        listSlot = SavePropUtil.Ins.GetListFinalizedSlot(bs);
        foreach (RequireItem old in listItem)
        {
            if (old != null)
            {
                Destroy(old.gameObject);
            }
        }
        listItem.Clear();
        for (int i = 0; i < listSlot.Count; i++)
        {
            RequireItem ri = (Instantiate(ResLoader.Ins.Load<Object>("UI/RequireItem", true, string.Empty)) as GameObject).GetComponent<RequireItem>();
            Utils.SetParent(ri.transform, itemContainer);
            ri.SetIcon(AutoGenManagers<Mapping>.Ins.GetSmallSizeSpriteFrom(listRequire[i].objID));
            // Copied so each row's action keeps its own index.
            int idx = i;
            ri.SetTouchAction(() => PutIn(idx));
            listItem.Add(ri);
            ri.SetRequire(listRequire[i].amount, listSlot[i].GetAmount());
        }
    }

    void PutIn(int idx)
    {
        SlotSave slot = listSlot[idx];
        ResourcePack require = listRequire[idx];
        int put = Mathf.Min(require.amount - slot.GetAmount(), InventoryCrl.Ins.GetCountFor(require.objID));
        if (put <= 0)
        {
            if (slot.GetAmount() < require.amount)
            {
                Crl<Notice>.Ins.ShowNotice(Language.Ins.Get(ZMCConst.Const.CSTR_INSUF_RESOURCES), false);
            }
            return;
        }
        InventoryCrl.Ins.Minus(new ResourcePack[] { new ResourcePack(require.objID, put) });
        foreach (SlotSave effected in InventoryCrl.Ins.listSlotEffected)
        {
            Evt.Ins.Fire(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), effected);
        }
        slot.SetAmount(slot.GetAmount() + put);
        listItem[idx].SetRequire(require.amount, slot.GetAmount());
        PlayerSave.Ins.ScheduleSave();
        for (int i = 0; i < listSlot.Count; i++)
        {
            if (listSlot[i].GetAmount() < listRequire[i].amount)
            {
                return;
            }
        }
        gameObject.SetActive(false);
        Evt.Ins.Fire(ZMCConst.GameEvent.OnFinalizeComplete.ToString(), new object[] { finalizeID, placeholderBS });
    }
}
