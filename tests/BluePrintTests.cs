/*
 * Exercises the blueprint screen and build mode through their buttons: each test boots the game,
 * sets inventory, skill points, coins or the blueprint list directly, presses buttons by invoking
 * onClick, steps the engine host, and checks the save, the inventory and the text of the last
 * notice. Helpers find rows by their shown name among inactive ones too. Build mode is reached
 * from the blueprint screen's Build button or from GlobalController.OnPressBuild, and placements
 * are read back from the current map save.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZMCConst;

// Blueprints and build mode, from the HUD's blueprint button.
public class BluePrintTests : GameTest
{
    static BluePrintView OpenBluePrints()
    {
        Boot();
        TPSView.Ins.btnBluePrint.button.onClick.Invoke();
        EngineHost.Step(0.02f);
        EngineHost.Step(0.02f);
        return Crl<BluePrintView>.Ins;
    }

    static BluePrintItem Row(BluePrintView view, string name)
    {
        // Single throws when no row or more than one carries the name; true includes inactive
        // rows, as Wood Wall is hidden until the structure tab is chosen.
        return view.bluePrintContainer.GetComponentsInChildren<BluePrintItem>(true).Single(r => r.itemName.text == name);
    }

    static void Click(BluePrintItem row)
    {
        row.btn.onClick.Invoke();
    }

    static BuildVarItem Item(Transform container, string name)
    {
        return container.GetComponentsInChildren<BuildVarItem>(true).Single(r => r.itemName.text == name);
    }

    static string NoticeText()
    {
        // Reads the notice label as last set; callers check it right after the refused action.
        return Crl<Notice>.Ins.text.text;
    }

    [Fact]
    public void LearnCraftAndResetFromTheBlueprintScreen()
    {
        BluePrintView view = OpenBluePrints();
        Assert.True(view.gameObject.activeSelf);
        Assert.Equal("Points : 10", view.remainSkillPoints.text);
        Assert.Equal("Stone Hatchet", view.panelItemName.text);
        Assert.Single(view.bluePrintContainer.GetComponentsInChildren<BluePrintItem>(true), r => r.HL.gameObject.activeSelf);
        Assert.True(view.btnCraft.gameObject.activeSelf);
        Assert.True(Row(view, "Iron Spear").lockImg.gameObject.activeSelf);
        Assert.False(Row(view, "Wood Wall").gameObject.activeSelf);

        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Wood), 5);
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Stone), 2);
        view.btnCraft.button.onClick.Invoke();
        EngineHost.Step(0.02f);
        // Crafting is not instant: nothing after one frame, the hatchet after 0.6 s; wood goes 5
        // to 2 and stone 2 to 0, so the recipe costs 3 wood and 2 stone.
        Assert.Equal(0, InventoryCrl.Ins.GetCountFor(ObjID.StoneHatchet));
        EngineHost.Run(0.6f);
        Assert.Equal(1, InventoryCrl.Ins.GetCountFor(ObjID.StoneHatchet));
        Assert.Equal(2, InventoryCrl.Ins.GetCountFor(ObjID.Wood));
        Assert.Equal(0, InventoryCrl.Ins.GetCountFor(ObjID.Stone));
        RequireItem wood = view.panelRequirementContainer.GetComponentsInChildren<RequireItem>().First();
        // The requirement shows have over need, red when short: 2 of 3 wood left.
        Assert.Equal("<color=red>2</color> / 3", wood.require.text);
        wood.btn.button.onClick.Invoke();
        Assert.Equal("Wood", Object.FindObjectOfType<DialogContainer>().title.text);

        view.btnStructure.button.onClick.Invoke();
        Assert.True(Row(view, "Wood Wall").gameObject.activeSelf);
        Click(Row(view, "Wood Wall"));
        Assert.True(view.btnLearn.gameObject.activeSelf);
        view.btnLearn.button.onClick.Invoke();
        // Learning spends one skill point: 10 to 9.
        Assert.Equal(9, PlayerSave.Ins.GetSkillPoint());
        Assert.Contains(ObjID.WoodWall, PlayerSave.Ins.GetListBluePrints());
        Assert.Equal("Points : 9", view.remainSkillPoints.text);
        Assert.True(view.btnBuild.gameObject.activeSelf);

        view.btnReset.button.onClick.Invoke();
        EngineHost.Step(0.02f);
        Object.FindObjectOfType<DialogConfirm>().btnYes.button.onClick.Invoke();
        EngineHost.Step(0.02f);
        // Reset gives the spent point back and drops the learned Wood Wall but keeps Stone
        // Hatchet, which was known at boot.
        Assert.Equal(10, PlayerSave.Ins.GetSkillPoint());
        Assert.Equal(50, PlayerSave.Ins.GetCoin());
        Assert.DoesNotContain(ObjID.WoodWall, PlayerSave.Ins.GetListBluePrints());
        Assert.Contains(ObjID.StoneHatchet, PlayerSave.Ins.GetListBluePrints());
        Assert.False(view.btnBuild.gameObject.activeSelf);
        Assert.True(view.btnLearn.gameObject.activeSelf);
    }

    [Fact]
    public void EachRefusalLeavesTheSaveAndGivesANotice()
    {
        BluePrintView view = OpenBluePrints();
        view.btnCraft.button.onClick.Invoke();
        EngineHost.Run(0.6f);
        // With an empty inventory the craft is refused after 0.6 s with the resources notice and
        // nothing is made.
        Assert.Equal(Const.CSTR_INSUF_RESOURCES, NoticeText());
        Assert.Equal(0, InventoryCrl.Ins.GetCountFor(ObjID.StoneHatchet));

        // Stone at 20 times the initial inventory size fills the inventory; the next craft, still
        // with no wood, gives the full-inventory notice, read without stepping.
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Stone), 20 * Config.initInvSize);
        view.btnCraft.button.onClick.Invoke();
        Assert.Equal("Inventoy is full", NoticeText());

        Click(Row(view, "Iron Spear"));
        Assert.Equal("LVL 2 REQUIRED", view.txtLvlReq.text);
        // A level-locked blueprint shows neither learn nor craft.
        Assert.False(view.btnLearn.gameObject.activeSelf || view.btnCraft.gameObject.activeSelf);

        PlayerSave.Ins.SetSkillPoint(0);
        view.btnStructure.button.onClick.Invoke();
        Click(Row(view, "Wood Wall"));
        view.btnLearn.button.onClick.Invoke();
        Assert.Equal("Insufficient skill point", NoticeText());
        Assert.DoesNotContain(ObjID.WoodWall, PlayerSave.Ins.GetListBluePrints());

        // The blueprint is added straight to the saved list and the row clicked again so the view
        // shows Build; with no wood the build is refused and build mode stays closed.
        PlayerSave.Ins.GetListBluePrints().Add(ObjID.WoodWall);
        Click(Row(view, "Wood Wall"));
        view.btnBuild.button.onClick.Invoke();
        Assert.Equal(Const.CSTR_INSUF_RESOURCES, NoticeText());
        Assert.False(Crl<BuildView>.Ins.gameObject.activeSelf);

        // Three points are marked spent and the coin cut to 1, so the reset is refused for coin
        // and leaves points and blueprints as they were.
        PlayerSave.Ins.GetSPSpent().Set(3);
        PlayerSave.Ins.MinusCoin(PlayerSave.Ins.GetCoin() - 1);
        view.btnReset.button.onClick.Invoke();
        Object.FindObjectOfType<DialogConfirm>().btnYes.button.onClick.Invoke();
        Assert.Equal("Insufficient coin", NoticeText());
        Assert.Equal(0, PlayerSave.Ins.GetSkillPoint());
        Assert.Contains(ObjID.WoodWall, PlayerSave.Ins.GetListBluePrints());
    }

    [Fact]
    public void BuildALearnedWallIntoTheMapThenSelectAndDeleteIt()
    {
        BluePrintView bpView = OpenBluePrints();
        // The blueprint is granted directly and 12 wood added; the placement below takes 10 of it.
        PlayerSave.Ins.GetListBluePrints().Add(ObjID.WoodWall);
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Wood), 12);
        bpView.btnStructure.button.onClick.Invoke();
        Click(Row(bpView, "Wood Wall"));
        bpView.btnBuild.button.onClick.Invoke();
        EngineHost.Step(0.02f);

        BuildView view = Crl<BuildView>.Ins;
        Assert.True(view.gameObject.activeSelf);
        Assert.False(bpView.gameObject.activeSelf);
        Assert.False(TPSView.Ins.gameObject.activeSelf);
        Assert.True(LandBuilder.Ins.topViewCam.activeSelf);
        // Only learned structures are listed, hence one item.
        Assert.Single(view.buildPanel.structureContainer.GetComponentsInChildren<BuildVarItem>(true));
        Item(view.buildPanel.structureContainer, "Wood Wall").btn.onClick.Invoke();
        EngineHost.Step(0.02f);
        // Choosing Wood Wall lists its two variants; the Metal one enables Flip.
        Assert.Equal(2, view.buildPanel.buildVarContainer.GetComponentsInChildren<BuildVarItem>(true).Length);
        Item(view.buildPanel.buildVarContainer, "Wood Wall (Metal)").btn.onClick.Invoke();
        BuildInspectorPanel inspector = view.buildInspectorPanel;
        Assert.True(inspector.btnFlip.gameObject.activeSelf);
        // A tap on open ground under the top view camera moves the preview there.
        var ground = new PointerEventData(null) { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        view.inputDrag.OnPointerDown(ground);
        view.inputDrag.OnPointerUp(ground);
        // Rotate, flip and confirm: the saved wall gets y rotation 90, x scale -1 and variant
        // Metal.
        inspector.btnRotate.onClick.Invoke();
        inspector.btnFlip.onClick.Invoke();
        inspector.btnConfirm.onClick.Invoke();
        EngineHost.Step(0.02f);

        BaseSave wall = LandCrl.Ins.GetCurrentMapSave().listBaseSave.Single(bs => bs.objID == ObjID.WoodWall);
        // The tap at screen centre put the wall at the world origin, within 1e-3.
        Assert.True(SavePropUtil.Ins.GetPosition(wall).magnitude < 1e-3f);
        Assert.Equal(BuildVarID.Metal, SavePropUtil.Ins.GetVarID(wall));
        Assert.Equal(90f, SavePropUtil.Ins.GetRotation(wall).y, 3);
        Assert.Equal(-1f, SavePropUtil.Ins.GetScale(wall).x, 3);
        // 12 wood minus the wall's cost of 10 leaves 2.
        Assert.Equal(2, InventoryCrl.Ins.GetCountFor(ObjID.Wood));
        Assert.False(inspector.gameObject.activeSelf);

        // Placing writes the player data file under dataPath, with the variant stored as the text
        // "Metal".
        Assert.Contains("\"Metal\"", System.IO.File.ReadAllText(System.IO.Path.Combine(dataPath, "playerdata.json")));

        // Drag the top view over the wall, then tap the screen's centre.
        Vector3 at = SavePropUtil.Ins.GetPosition(wall);
        // The delta is the wall's x and z offset, sign flipped, divided by dragSpeed; for a wall
        // at x = 3 with dragSpeed 0.5 its x would be -6. The wall sits near the origin here, so
        // the drag is close to zero.
        view.inputDrag.OnDrag(new PointerEventData(null) { delta = new Vector2(-at.x, -at.z) * (1f / view.worldDrag.dragSpeed) });
        var tap = new PointerEventData(null) { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        view.inputDrag.OnPointerDown(tap);
        view.inputDrag.OnPointerUp(tap);
        // Tapping a placed wall selects it: the inspector opens without Confirm, and Delete
        // removes it from the map save.
        Assert.True(inspector.gameObject.activeSelf);
        Assert.False(inspector.btnConfirm.gameObject.activeSelf);
        inspector.btnDelete.onClick.Invoke();
        EngineHost.Step(0.02f);
        Assert.DoesNotContain(LandCrl.Ins.GetCurrentMapSave().listBaseSave, bs => bs.objID == ObjID.WoodWall);

        Item(view.buildPanel.structureContainer, "Wood Wall").btn.onClick.Invoke();
        // With 2 wood left a second wall is refused and nothing is saved.
        inspector.btnConfirm.onClick.Invoke();
        Assert.Equal(Const.CSTR_INSUF_RESOURCES, NoticeText());
        Assert.DoesNotContain(LandCrl.Ins.GetCurrentMapSave().listBaseSave, bs => bs.objID == ObjID.WoodWall);

        view.btnClose.button.onClick.Invoke();
        EngineHost.Step(0.02f);
        Assert.False(view.gameObject.activeSelf);
        Assert.True(TPSView.Ins.gameObject.activeSelf);
        // Closing build mode brings back the HUD and the main character.
        Assert.True(LandCrl.Ins.mainCharTF.gameObject.activeSelf);
    }

    [Fact]
    public void BuildModeRefusesAStructureOverItsLimitAndChargesNothing()
    {
        Boot();
        PlayerSave.Ins.GetListBluePrints().Add(ObjID.Turret);
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Wood), 30);
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(ObjID.Stone), 30);
        // Build mode is opened straight from GlobalController, skipping the blueprint screen.
        GlobalController.Ins.OnPressBuild(ObjID.Turret);
        EngineHost.Step(0.02f);
        BuildView view = Crl<BuildView>.Ins;
        for (int i = 0; i < 3; i++)
        {
            Item(view.buildPanel.structureContainer, "Turret").btn.onClick.Invoke();
            view.buildInspectorPanel.btnConfirm.onClick.Invoke();
            EngineHost.Step(0.02f);
        }
        // The third turret is refused at the limit of 2 and costs nothing: each placed turret took
        // 10 wood and 10 stone, so 30 - 2 × 10 = 10 of each remain.
        Assert.Equal("Limit : 2", NoticeText());
        Assert.Equal(2, LandCrl.Ins.GetCurrentMapSave().listBaseSave.Count(bs => bs.objID == ObjID.Turret));
        Assert.Equal(10, InventoryCrl.Ins.GetCountFor(ObjID.Wood));
        Assert.Equal(10, InventoryCrl.Ins.GetCountFor(ObjID.Stone));
    }
}
