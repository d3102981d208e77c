/*
 * Checks the inventory through the calls the UI makes: adding and removing stacks, equipment
 * slots, the backpack, food and containers, and character stats. Drag imitates a pointer drag by
 * sending OnDrag to the source item, OnPointerEnter to the target item and OnPointerUp to the
 * source, so both slots need items shown in the open inventory screen. Item finds a slot's item
 * under BasicView and fails unless exactly one matches.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZMCConst;

// Inventory, using an item, equipment stats: from the HUD, the inventory screen and its drags.
public class InventoryTests : GameTest
{
    static InventoryCrl Inv => InventoryCrl.Ins;

    static void Add(ObjID id, int amount)
    {
        Inv.AddToInventory(GameUtil.Ins.CreateEmptyBS(id), amount);
    }

    static void OpenInventory()
    {
        TPSView.Ins.btnInventory.button.onClick.Invoke();
        EngineHost.Step(0.02f);
    }

    static InventoryItem Item(SlotSave slot)
    {
        return Crl<BasicView>.Ins.GetComponentsInChildren<InventoryItem>().Single(i => i.model == slot);
    }

    static void Drag(SlotSave from, SlotSave to)
    {
        var e = new PointerEventData(null);
        InventoryItem fromItem = Item(from);
        fromItem.OnDrag(e);
        Item(to).OnPointerEnter(e);
        fromItem.OnPointerUp(e);
    }

    static int[] Amounts(List<SlotSave> slots)
    {
        // Empty slots read as 0, so Take(2) compares the stack sizes in the first two slots.
        return slots.Select(s => s.IsEmpty() ? 0 : s.GetAmount()).ToArray();
    }

    [Fact]
    public void StacksFillFirstMinusTakesSmallestAndDragsRespectSlotsAndBackpack()
    {
        Boot();
        List<SlotSave> bag = Inv.GetInventorySlots();
        Assert.Equal(Config.initInvSize, bag.Count);
        Add(ObjID.Wood, 25);
        // Stacks hold 20: 25 wood makes 20 and 5; taking 7 uses the smaller stack first, 5, then 2
        // from the other, leaving 18 and 0.
        Inv.Minus(new ResourcePack(ObjID.Wood, 7));
        Assert.Equal(new[] { 18, 0 }, Amounts(bag).Take(2));
        // Adding 4 tops the first stack up to 20 before a new slot takes the other 2.
        Add(ObjID.Wood, 4);
        Assert.Equal(new[] { 20, 2 }, Amounts(bag).Take(2));
        Add(ObjID.Hat, 1);
        Add(ObjID.Backpack, 1);
        // The return value is what did not fit: 160 stone fill the free slots in stacks of 20 and
        // 5 are left over.
        Assert.Equal(5, Inv.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Stone), 165));
        List<ResourcePack> rest;
        Inv.AddToInventory(new List<ResourcePack> { new ResourcePack(ObjID.Wood, 30) }, out rest);
        // Only the 2-wood stack has room, 18 more, so 12 of the 30 come back in rest.
        Assert.Equal(12, rest.Single().amount);

        OpenInventory();
        SlotSave hatSlot = Inv.GetHatSlot();
        // The hat slot refuses wood and takes the hat; dragging the hat onto the wood stack leaves
        // both where they are instead of swapping.
        Drag(bag[0], hatSlot);
        Assert.True(hatSlot.IsEmpty());
        Drag(bag[2], hatSlot);
        Assert.Equal(ObjID.Hat, hatSlot.ContentSave.objID);
        Drag(hatSlot, bag[0]);
        Assert.Equal(ObjID.Hat, hatSlot.ContentSave.objID);
        Assert.Equal(ObjID.Wood, bag[0].ContentSave.objID);

        SlotSave backpackSlot = Inv.GetBackpackSlot();
        Drag(bag[3], backpackSlot);
        EngineHost.Step(0.02f);
        // Equipping the backpack adds six slots, in the model and, after a step, as items on the
        // inventory screen.
        Assert.Equal(Config.initInvSize + 6, Inv.GetInventoryCount());
        Assert.Equal(Config.initInvSize + 6, Crl<InventoryView>.Ins.itemContainer.GetComponentsInChildren<InventoryItem>().Length);
        SlotSave extra = Inv.GetAllSlots().Last();
        Drag(bag[0], extra);
        Assert.True(bag[0].IsEmpty());
        // Taking the backpack off removes the extra slots; the wood stored in one returns to the
        // emptied bag[0], so the first two stacks read 20 again.
        Drag(backpackSlot, bag[2]);
        Assert.Equal(Config.initInvSize, Inv.GetInventoryCount());
        Assert.DoesNotContain(extra, Inv.GetAllSlots());
        Assert.Equal(ObjID.Backpack, bag[2].ContentSave.objID);
        Assert.Equal(new[] { 20, 20 }, Amounts(bag).Take(2));

        // Taken off a full inventory: what the remaining slots can't hold waits in the inbox.
        EngineHost.Step(0.02f);
        // The 160 stone fill the free slots including the backpack's six; bag[2] is emptied again
        // to receive the backpack, so the six stacks in the removed slots, 120 stone, go to the
        // inbox in the save file.
        Drag(bag[2], backpackSlot);
        EngineHost.Step(0.02f);
        Add(ObjID.Stone, 20 * 8);
        Inv.Minus(bag[2], new ResourcePack(ObjID.Stone, 20));
        Drag(backpackSlot, bag[2]);
        EngineHost.Step(0.02f);
        string save = System.IO.File.ReadAllText(System.IO.Path.Combine(dataPath, "playerdata.json"));
        var inbox = JsonConvert.DeserializeObject<PlayerDataVersion1>(save, GlobalController.jsonSettings).listInboxItems;
        Assert.Equal(20 * 6, inbox.Where(i => i.objID == ObjID.Stone).Sum(i => i.amount.Get<int>()));
    }

    [Fact]
    public void FoodFromTheSubButtonAndAContainerOpenedFromTheInventoryScreen()
    {
        Boot();
        Add(ObjID.CannedFood, 2);
        SlotSave sub = Inv.GetSubSlot();
        Inv.Swap(Inv.GetInventorySlots()[0], sub);
        SurvialStatSave stat = PlayerSave.Ins.GetMainPlayerSurvialStat();
        stat.SetHP(95);
        stat.SetHunger(50);
        stat.SetThirst(98);
        TPSView.Ins.btnSubWeapon.button.onClick.Invoke();
        // Eating from the sub slot changes HP 95, hunger 50 and thirst 98 to 100, 80 and 100, uses
        // one can and puts an EmptyCan in the inventory.
        Assert.Equal(new[] { 100, 80, 100 }, new[] { stat.GetHP(), stat.GetHunger(), stat.GetThirst() });
        Assert.Equal("100", TPSView.Ins.hpValue.text);
        Assert.Equal(1, sub.GetAmount());
        Assert.Equal(1, Inv.GetCountFor(ObjID.EmptyCan));

        Add(ObjID.SupplyBox, 1);
        SlotSave box = Inv.GetListSlot(ObjID.SupplyBox).Single();
        OpenInventory();
        // Clicking a container item opens DialogContainer; Open uses up the box, closes the dialog
        // after a step and adds its loot.
        Item(box).btn.onClick.Invoke();
        DialogContainer dialog = Object.FindObjectOfType<DialogContainer>();
        Assert.Equal("Supply Box", dialog.title.text);
        dialog.btnOpen.button.onClick.Invoke();
        EngineHost.Step(0.02f);
        Assert.Null(Object.FindObjectOfType<DialogContainer>());
        Assert.Equal(0, Inv.GetCountFor(ObjID.SupplyBox));
        Assert.Equal(3, Inv.GetCountFor(ObjID.CannedFood));
        Assert.Equal(5, Inv.GetCountFor(ObjID.Wood));

        Add(ObjID.SupplyBox, 1);
        Add(ObjID.CannedFood, 3);
        Add(ObjID.Wood, 15);
        Add(ObjID.Stone, 20 * (Config.initInvSize - 5));
        // One free slot, full stacks: each loot line fits alone, not both together.
        Assert.Single(Inv.GetInventorySlots(), s => s.IsEmpty());
        box = Inv.GetListSlot(ObjID.SupplyBox).Single();
        Item(box).btn.onClick.Invoke();
        Object.FindObjectOfType<DialogContainer>().btnOpen.button.onClick.Invoke();
        // When the loot does not fit, opening shows the inventory-full notice and the box is kept.
        Assert.Equal(Const.CSTR_INV_FULL, Crl<Notice>.Ins.text.text);
        Assert.Equal(1, Inv.GetCountFor(ObjID.SupplyBox));
    }

    [Fact]
    public void WornItemsAndWeaponsSetTheStatsTheCharacterScreenShows()
    {
        Boot();
        foreach (ObjID id in new[] { ObjID.Hat, ObjID.Shoes, ObjID.StoneSpear, ObjID.Pistol }) Add(id, 1);
        List<SlotSave> bag = Inv.GetInventorySlots();
        OpenInventory();
        var stats = Crl<CharacterView>.Ins.stats;
        Drag(bag[0], Inv.GetHatSlot());
        // The shoes in bag[1] are refused by the hat slot, so the hat stays.
        Drag(bag[1], Inv.GetHatSlot());
        Assert.Equal(ObjID.Hat, Inv.GetHatSlot().ContentSave.objID);
        Drag(bag[1], Inv.GetShoeSlot());
        Drag(bag[2], Inv.GetSubSlot());
        // Hat and shoes give armor 3, and the spear in the sub slot sets damage 15 and attack
        // speed 1. The pistol in the main slot changes them to 25 and 0.5, and emptying both
        // weapon slots leaves 0 and 0 while armor stays.
        Assert.Equal("Armor : 3\nDamage : 15\nAttack speed : 1\nMove speed : 1", stats.text);
        Drag(bag[3], Inv.GetMainWeaponSlot());
        Assert.Equal("Armor : 3\nDamage : 25\nAttack speed : 0.5\nMove speed : 1", stats.text);
        Drag(Inv.GetMainWeaponSlot(), bag[3]);
        Drag(Inv.GetSubSlot(), bag[2]);
        Assert.Equal("Armor : 3\nDamage : 0\nAttack speed : 0\nMove speed : 1", stats.text);
    }
}
