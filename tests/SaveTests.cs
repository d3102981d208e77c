/*
 * Checks that inventory, coins and skill points survive an engine reset and reboot after a
 * scheduled save, and that with disableSave set a scheduled save leaves the stored coin total
 * unchanged.
 */
using UnityEngine;
using Xunit;
using ZMCConst;

// Keep progress: what is saved comes back after a restart; nothing is written while saving is off.
public class SaveTests : GameTest
{
    /// <summary>
    /// Resets the hosted engine before booting, so values read after the boot can only come from
    /// saved data.
    /// </summary>
    static void Restart()
    {
        EngineHost.Reset();
        Boot();
    }

    [Fact]
    public void InventoryCoinAndSkillPointsComeBackAfterARestart()
    {
        Boot();
        Assert.Equal(Config.startCoin, PlayerSave.Ins.GetCoin());
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Wood), 25);
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.CannedFood), 3);
        InventoryCrl.Ins.Swap(InventoryCrl.Ins.GetInventorySlots()[2], InventoryCrl.Ins.GetSubSlot());
        PlayerSave.Ins.AddCoin(40);
        PlayerSave.Ins.SetSkillPoint(7);
        PlayerSave.Ins.ScheduleSave();
        EngineHost.Step(0.02f);

        Restart();
        Assert.False(PlayerSave.Ins.isFirstTimePlay);
        Assert.Equal(Config.startCoin + 40, PlayerSave.Ins.GetCoin());
        Assert.Equal(7, PlayerSave.Ins.GetSkillPoint());
        // The 25 wood are expected split as 20 and 5 over the first two slots, and the canned food
        // that landed in slot 2 is expected in the sub slot because of the swap.
        Assert.Equal(new[] { 20, 5 }, new[] { InventoryCrl.Ins.GetInventorySlots()[0].GetAmount(), InventoryCrl.Ins.GetInventorySlots()[1].GetAmount() });
        Assert.True(InventoryCrl.Ins.GetInventorySlots()[2].IsEmpty());
        Assert.Equal(3, InventoryCrl.Ins.GetSubSlot().GetAmount());
        Assert.Equal(ObjID.CannedFood, InventoryCrl.Ins.GetSubSlot().ContentSave.objID);

        // The steps below repeat the first round, so this flag alone explains why the coin total
        // does not change.
        PlayerSave.Ins.disableSave = true;
        PlayerSave.Ins.AddCoin(1000);
        PlayerSave.Ins.ScheduleSave();
        EngineHost.Step(0.02f);
        Restart();
        Assert.Equal(Config.startCoin + 40, PlayerSave.Ins.GetCoin());
    }
}
