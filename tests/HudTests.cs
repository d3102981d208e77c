using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZMCConst;

// The HUD (TPSView) as the PlayerHome scene wires it.
public class HudTests : GameTest
{
    [Fact]
    public void HudShowsWeaponsStatsInteractionAndWarningsAndItsButtonsOpenScreens()
    {
        Boot();
        TPSView hud = TPSView.Ins;
        // A hatchet dragged to the main weapon slot shows on both weapon buttons with a full wear ring.
        InventoryCrl inv = InventoryCrl.Ins;
        inv.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.StoneHatchet), 1);
        inv.Swap(inv.GetListSlot(ObjID.StoneHatchet)[0], inv.GetMainWeaponSlot());
        Transform ring = Utils.FindDeepChild(hud.btnAtk.transform, "Duration");
        Assert.True(ring.gameObject.activeSelf);
        Assert.Equal(1f, hud.btnAtk.GetComponent<MProgressCircle>().circleImg.fillAmount);

        // Facing the tree: the interaction button shows the hatchet and its wear; four chops fell the tree.
        Transform player = LandCrl.Ins.mainCharTF;
        player.position = new Vector3(0, 0, 8.5f);
        EngineHost.Run(0.3f);
        Assert.True(hud.btnInteract.gameObject.activeSelf);
        Assert.False(hud.btnMainWeapon.gameObject.activeSelf);
        Assert.True(Utils.FindDeepChild(hud.btnInteract.transform, "Icon").gameObject.activeSelf);
        for (int i = 0; i < 4; i++)
        {
            hud.btnInteract.button.onClick.Invoke();
            EngineHost.Run(0.7f);
        }
        Assert.Equal(46f / 50f, hud.btnInteract.GetComponent<MProgressCircle>().circleImg.fillAmount, 3);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "+ 5");
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "+ 10 exp");
        Assert.Equal(10f / ExpCfg.Ins.GetExpReq(2), hud.expSlider.value, 3);

        // Level up, HP colour, hunger alert.
        SurvialStatSave stat = PlayerSave.Ins.GetMainPlayerSurvialStat();
        stat.AddExp(ExpCfg.Ins.GetExpReq(2));
        Assert.Equal("lvl : 2", hud.levelAmount.text);
        stat.SetHP(50);
        Assert.Equal("50", hud.hpValue.text);
        Assert.Equal(Utils.GetColorFromHex("FF8900FF"), hud.hpValue.color);
        stat.SetHunger(0);
        EngineHost.Run(1.1f);
        Assert.True(hud.iconHungerWarning.gameObject.activeSelf);
        Assert.False(hud.iconThirstWarning.gameObject.activeSelf);

        // Walking into the boundary counts down; the base attack warning blinks.
        hud.btnZAtkNow.button.onClick.Invoke();
        player.position = new Vector3(0, 0, 60);
        EngineHost.Run(1.1f);
        Assert.True(hud.leaveMapWarning.gameObject.activeSelf);
        Assert.Equal("4", Utils.FindDeepChild(hud.leaveMapWarning, "CountDown").GetComponent<Text>().text);
        player.position = Vector3.zero;
        EngineHost.Run(4f);
        Assert.False(hud.leaveMapWarning.gameObject.activeSelf);
        Assert.True(hud.zombieAtkWarning.gameObject.activeSelf);

        // The menu buttons open their screens or fire their events.
        int sp = PlayerSave.Ins.GetSkillPoint();
        hud.btnInventory.button.onClick.Invoke();
        hud.btnBluePrint.button.onClick.Invoke();
        hud.btnShop.button.onClick.Invoke();
        hud.btnArchievement.button.onClick.Invoke();
        hud.btnAddSP.button.onClick.Invoke();
        hud.btnSettings.button.onClick.Invoke();
        Assert.True(Crl<InventoryView>.Ins.gameObject.activeInHierarchy);
        Assert.True(BluePrintView.Ins.gameObject.activeInHierarchy);
        Assert.True(Crl<StoreView>.Ins.gameObject.activeInHierarchy);
        Assert.True(AchievementView.Ins.gameObject.activeInHierarchy);
        Assert.Equal(sp + 1, PlayerSave.Ins.GetSkillPoint());
        Assert.NotNull(Object.FindObjectOfType<DialogSettings>());
        // The world map button asks first while the base is under attack.
        hud.btnWorldMap.onClick.Invoke();
        Assert.NotNull(Object.FindObjectOfType<DialogConfirm>());
    }
}
