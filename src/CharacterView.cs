/*
 * Fills the worn-slot panel on each enable: first the main weapon slot, then the sub slot, then
 * the equipment slots, and writes the stat text after. A later OnUpdateSlotSave redraws one slot
 * through InventoryView.RenderSlot on the same item list. A stat change redraws the text only
 * while the panel is active in the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's worn slots (main weapon, sub, hat, top, bottom, shoe, backpack, in that order) as
/// copies of sampleItem, and the stats they give, redrawn when the stats change.
/// </summary>
public class CharacterView : Crl<CharacterView>
{
    public Transform itemContainer;
    public InventoryItem sampleItem;
    public Text stats;

    /// <summary>
    /// Passed to FillSlots and replaced by what it returns, and the OnUpdateSlotSave handler reads
    /// this field at each call.
    /// </summary>
    List<InventoryItem> listItem = new List<InventoryItem>();

    void Start()
    {
        Evt.Ins.AutoRegister(ZMCConst.GameEvent.OnUpdateSlotSave.ToString(), (object obj) => InventoryView.RenderSlot(listItem, obj as SlotSave), gameObject);
        EventManager.registerIfNotRegister(ZMCConst.GameEvent.OnCharacterPropChange.ToString(), OnCharacterPropChange);
    }

    void OnDestroy()
    {
        EventManager.removeListener(ZMCConst.GameEvent.OnCharacterPropChange.ToString(), OnCharacterPropChange);
    }

    void OnEnable()
    {
        List<SlotSave> listSlot = new List<SlotSave>();
        listSlot.Add(InventoryCrl.Ins.GetMainWeaponSlot());
        listSlot.Add(InventoryCrl.Ins.GetSubSlot());
        listSlot.AddRange(InventoryCrl.Ins.GetListEquipmentSlots());
        listItem = InventoryView.FillSlots(itemContainer, sampleItem, listItem, listSlot, null);
        UpdateStats();
    }

    void OnCharacterPropChange(object obj)
    {
        if (gameObject.activeInHierarchy)
        {
            UpdateStats();
        }
    }

    void UpdateStats()
    {
        CharacterStat stat = CharacterStat.Ins;
        // With no CharacterStat yet, the text is left at its last value.
        if (stat == null)
        {
            return;
        }
        stats.text = Language.Ins.GetFormat("Armor : {0}\nDamage : {1}\nAttack speed : {2}\nMove speed : {3}",
            stat.Armor + string.Empty, stat.Dmg + string.Empty, stat.AtkSpd + string.Empty, stat.MoveSpd + string.Empty);
    }
}
