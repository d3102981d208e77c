/*
 * Plays the land objects through the Input_Interact event the HUD's interaction button fires, with
 * the type each object reports through AskForInteractType. Place builds a structure as build mode
 * leaves it: a GameObject from a fresh save, that save added to the current map save, and
 * NotifyLandObjCrl called with both, which SaveOf and GetGOOnLand later rely on. Shoot casts a ray
 * from in front of an object, requires it to hit, and fires OnBulletHitObj with the main character
 * as shooter.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZMCConst;

// What the player does with the land objects, each started from Input_Interact.
public class LandTests : GameTest
{
    static SurvialStatSave Stat { get { return PlayerSave.Ins.GetMainPlayerSurvialStat(); } }

    static BaseSave Give(ObjID id, int count = 1)
    {
        BaseSave bs = GameUtil.Ins.CreateEmptyBS(id);
        // Give returns the same save it added, so callers can read or change that item's wear
        // later.
        InventoryCrl.Ins.AddToInventory(bs, count);
        return bs;
    }

    /// <summary>
    /// A structure standing on the land as build mode leaves it: its object and its save in the map.
    /// </summary>
    static GameObject Place(ObjID id, Vector3 position)
    {
        BaseSave bs = GameUtil.Ins.CreateEmptyBS(id);
        GameObject go = LandView.Ins.CreateGO(bs);
        go.transform.position = position;
        LandCrl.Ins.GetCurrentMapSave().AddSave(bs);
        LandView.Ins.NotifyLandObjCrl(go, bs);
        return go;
    }

    /// <summary>
    /// What TPSView's interaction button fires for the object, with the type the object answers.
    /// </summary>
    static void Interact(GameObject go, float wait = 1f)
    {
        object type = Req.Ins.Get(go, GameEvent.AskForInteractType.ToString());
        Evt.Ins.Fire(GameEvent.Input_Interact.ToString(), new object[] { go.transform, type, go.transform.position });
        // The default 1 s is enough for one harvest hit to land; salvage is given 2 s.
        EngineHost.Run(wait);
    }

    static BaseSave SaveOf(GameObject go) { return LandView.Ins.GetBaseSaveOnLand(go); }

    /// <summary>
    /// A bullet fired at the object's middle from 10 m in front of it, as the game's shooters report one.
    /// </summary>
    static void Shoot(GameObject go, int dmg)
    {
        // The ray starts 0.5 m up and 10 m back on z, pointing +z with 20 m reach, so it crosses
        // the object's position.
        var ray = new Ray(go.transform.position + new Vector3(0, 0.5f, -10), Vector3.forward);
        Assert.True(Physics.Raycast(ray, out RaycastHit hit, 20f));
        Evt.Ins.Fire(GameEvent.OnBulletHitObj.ToString(), new BulletHitObjInfo(dmg, LandCrl.Ins.mainCharTF, hit, ray));
    }

    [Fact]
    public void HarvestNeedsTheToolWearsItAndDropsWhenHPRunsOut()
    {
        Boot();
        Transform player = LandCrl.Ins.mainCharTF;
        GameObject rock = GameObject.Find("Rock"), tree = GameObject.Find("Tree");
        // At (5,0,8) the player faces the rock; without a pickaxe the click is refused with a
        // notice and the rock keeps 100 HP.
        player.position = new Vector3(5, 0, 8);
        EngineHost.Run(0.5f);
        TPSView.Ins.btnInteract.AutoClick();
        EngineHost.Run(1f);
        Assert.Equal("Require Pickaxe to harvest", Crl<Notice>.Ins.text.text);
        Assert.Equal(100, SavePropUtil.Ins.GetHP(SaveOf(rock)));

        BaseSave hatchet = Give(ObjID.StoneHatchet);
        Give(ObjID.StonePickaxe);
        player.position = new Vector3(0, 0, 8);
        EngineHost.Run(0.5f);
        Assert.True(TPSView.Ins.btnInteract.gameObject.activeSelf);
        BaseSave treeBS = SaveOf(tree);
        SoundFx chop = tree.GetComponent<SoundGroup>().listSound[0].soundFx;
        // A chop plays its sound by 0.5 s and lands by 1 s: tree HP 100 to 75 and hatchet duration
        // 50 to 49.
        TPSView.Ins.btnInteract.AutoClick();
        EngineHost.Run(0.5f);
        Assert.True(chop.audioSource.isPlaying);
        EngineHost.Run(0.5f);
        Assert.Equal(75, SavePropUtil.Ins.GetHP(treeBS));
        Assert.Equal(49f, SavePropUtil.Ins.GetItemDuration(hatchet));
        // Three more chops take the tree to 0; a second later it is gone from the scene and the
        // map save, 5 to 7 wood are added and 10 exp given.
        for (int i = 0; i < 3; i++) { TPSView.Ins.btnInteract.AutoClick(); EngineHost.Run(1f); }
        EngineHost.Run(1f);
        Assert.InRange(InventoryCrl.Ins.GetCountFor(ObjID.Wood), 5, 7);
        Assert.Equal(10, Stat.GetExp());
        Assert.True(tree == null);
        Assert.DoesNotContain(treeBS, LandCrl.Ins.GetCurrentMapSave().listBaseSave);

        // The rock also falls to four Interact calls, adding stone and another 10 exp.
        for (int i = 0; i < 4; i++) Interact(rock);
        EngineHost.Run(1f);
        Assert.InRange(InventoryCrl.Ins.GetCountFor(ObjID.Stone), 5, 7);
        Assert.Equal(20, Stat.GetExp());
        Assert.True(rock == null);

        // The detector turns with the player: facing right, it finds the branch and picks it up by hand.
        int wood = InventoryCrl.Ins.GetCountFor(ObjID.Wood);
        player.position = new Vector3(-12.5f, 0, 10);
        // A horizontal drag of half the screen width turns the player, and the detector with it,
        // to face the branch.
        Evt.Ins.Fire(GameEvent.Input_DragOrientation.ToString(), new Vector2(Screen.width / 2f, 0));
        EngineHost.Run(0.5f);
        TPSView.Ins.btnInteract.AutoClick();
        EngineHost.Run(1.5f);
        Assert.Equal(wood + 1, InventoryCrl.Ins.GetCountFor(ObjID.Wood));
        Assert.Null(GameObject.Find("Branch"));
    }

    [Fact]
    public void LootTakesTheRequiredItemRollsOnceAndMovesItemsToTheInventory()
    {
        Boot();
        GameObject crate = GameObject.Find("LockedCrate");
        // Without a Key the crate is refused and StorageView stays hidden; with one, the key is
        // taken and the crate opens with two loot slots.
        Interact(crate);
        Assert.Equal("Need Key to open this container", Crl<Notice>.Ins.text.text);
        Assert.False(Crl<StorageView>.Ins.gameObject.activeSelf);

        Give(ObjID.Key);
        Interact(crate);
        Assert.Equal(0, InventoryCrl.Ins.GetCountFor(ObjID.Key));
        Assert.True(Crl<StorageView>.Ins.gameObject.activeSelf);
        Assert.Equal("Locked Crate", Crl<StorageView>.Ins.title.text);
        List<SlotSave> loot = SavePropUtil.Ins.GetListLootSlot(SaveOf(crate));
        // The view holds the save's own list, not a copy, so taking items changes the crate's
        // save.
        Assert.Same(loot, StorageCrl.Ins.listSlot);
        Assert.Equal(2, loot.Count);

        Crl<BasicView>.Ins.btnClose.AutoClick();
        GameObject box = GameObject.Find("LootBox");
        Interact(box);
        BaseSave boxBS = SaveOf(box);
        Assert.True(SavePropUtil.Ins.IsLootOpened(boxBS));
        List<SlotSave> boxLoot = StorageCrl.Ins.listSlot;
        Crl<BasicView>.Ins.btnClose.AutoClick();
        // The box rolls its loot once: reopening shows the same list object.
        Interact(box);
        Assert.Same(boxLoot, StorageCrl.Ins.listSlot);
        InventoryItem first = Crl<StorageView>.Ins.itemContainer.GetComponentsInChildren<InventoryItem>()[0];
        ObjID firstID = boxLoot[0].ContentSave.objID;
        int count = boxLoot[0].GetAmount();
        // Clicking an item moves its whole stack into the inventory and empties the loot slot.
        first.btn.onClick.Invoke();
        Assert.True(boxLoot[0].IsEmpty());
        Assert.Equal(count, InventoryCrl.Ins.GetCountFor(firstID));
    }

    [Fact]
    public void RepairCostsMaterialsByDamageAndSalvageReturnsAShareAndRemovesTheRubble()
    {
        Boot();
        GameObject wall = Place(ObjID.WoodWall, new Vector3(10, 0, 0));
        Shoot(wall, 100);
        // 100 damage turns the wall's interaction into Repair. With no wood repair is refused;
        // with 8 it costs 5, leaving 3, and restores the wall to 200 HP.
        Assert.Equal(InteractionType.Repair, Req.Ins.Get(wall, GameEvent.AskForInteractType.ToString()));
        Interact(wall);
        Assert.Equal("Insufficient resources to repair", Crl<Notice>.Ins.text.text);
        Give(ObjID.Wood, 8);
        Interact(wall);
        Assert.Equal(3, InventoryCrl.Ins.GetCountFor(ObjID.Wood));
        Assert.Equal(200, SavePropUtil.Ins.GetHP(SaveOf(wall)));

        // Shot down, the wall leaves rubble in its place that remembers it.
        BaseSave wallBS = SaveOf(wall);
        // 250 damage destroys the wall; after a step its save is gone and a Rubble save at the
        // same position records WoodWall as what it replaced.
        Shoot(wall, 250);
        EngineHost.Step(0.02f);
        Assert.True(wall == null);
        Assert.DoesNotContain(wallBS, LandCrl.Ins.GetCurrentMapSave().listBaseSave);
        BaseSave rubbleBS = LandCrl.Ins.GetCurrentMapSave().listBaseSave.Find(bs => bs.objID == ObjID.Rubble);
        GameObject rubble = LandView.Ins.GetGOOnLand(rubbleBS);
        Assert.Equal(new Vector3(10, 0, 0), rubble.transform.position);
        Assert.Equal(ObjID.WoodWall, SavePropUtil.Ins.GetReplaceObjID(rubbleBS));
        Interact(rubble, 2f);
        // Salvaging adds at least 2 wood above the 3 left after the repair, up to a bound taken
        // from MAXPERC_SALVAGE, and removes the rubble and its save.
        Assert.InRange(InventoryCrl.Ins.GetCountFor(ObjID.Wood) - 3, 2, (Const.MAXPERC_SALVAGE - 1) / 10);
        Assert.True(rubble == null);
        Assert.DoesNotContain(rubbleBS, LandCrl.Ins.GetCurrentMapSave().listBaseSave);
    }

    [Fact]
    public void FinalizeFillsTheSlotsAndReplacesThePlaceholder()
    {
        Boot();
        GameObject frame = GameObject.Find("WallFrame");
        BaseSave frameBS = SaveOf(frame);
        Give(ObjID.Wood, 6);
        Interact(frame);
        Assert.True(FinalizeView.Ins.gameObject.activeSelf);
        RequireItem row = FinalizeView.Ins.itemContainer.GetComponentInChildren<RequireItem>();
        // The frame needs 10 wood; one click puts in the 6 held, shown in red as short. Four more
        // complete it: OnFinalizeComplete fires with WoodWall, the frame and its save go, and a
        // WoodWall save with a live object stands at (-15,0,10).
        row.btn.AutoClick();
        Assert.Equal("<color=red>6</color> / 10", row.require.text);
        object[] completed = null;
        Evt.Ins.AutoRegister(GameEvent.OnFinalizeComplete.ToString(), obj => completed = (object[])obj, LandCrl.Ins.gameObject);
        Give(ObjID.Wood, 4);
        row.btn.AutoClick();
        EngineHost.Run(0.1f);
        Assert.Equal(ObjID.WoodWall, completed[0]);
        Assert.True(frame == null);
        List<BaseSave> map = LandCrl.Ins.GetCurrentMapSave().listBaseSave;
        Assert.DoesNotContain(frameBS, map);
        BaseSave wallBS = map.Find(bs => bs.objID == ObjID.WoodWall);
        Assert.Equal(new Vector3(-15, 0, 10), SavePropUtil.Ins.GetPosition(wallBS));
        Assert.NotNull(LandView.Ins.GetGOOnLand(wallBS));
    }

    [Fact]
    public void StorageProductionAndVehicleOpenBoundToTheirSlots()
    {
        Boot();
        GameObject storage = Place(ObjID.WoodStorage, new Vector3(20, 0, 0));
        Interact(storage);
        Assert.True(Crl<StorageView>.Ins.gameObject.activeSelf);
        // Each structure binds its own slots: the storage shows its own 8-slot list, the campfire
        // four production items, and the truck one slot with fuel 0.
        Assert.Same(SavePropUtil.Ins.GetListStorageSlot(SaveOf(storage)), StorageCrl.Ins.listSlot);
        Assert.Equal(8, Crl<StorageView>.Ins.itemContainer.GetComponentsInChildren<InventoryItem>().Length);

        GameObject fire = Place(ObjID.Campfire, new Vector3(25, 0, 0));
        Interact(fire);
        Assert.True(Crl<ProductionView>.Ins.gameObject.activeSelf);
        Assert.Equal(4, Crl<ProductionView>.Ins.itemContainer.GetComponentsInChildren<InventoryItem>().Length);

        GameObject truck = GameObject.Find("Truck");
        Interact(truck);
        Assert.True(VehicleView.Ins.gameObject.activeSelf);
        Assert.Equal("Fuel : 0", VehicleView.Ins.fuel.text);
        Assert.Single(VehicleView.Ins.itemContainer.GetComponentsInChildren<InventoryItem>());
    }

    [Fact]
    public void AToolOutOfDurationLeavesTheInventoryAndTheNextHarvestIsRefused()
    {
        Boot();
        BaseSave hatchet = Give(ObjID.StoneHatchet);
        SavePropUtil.Ins.GetItemDuration(hatchet);
        // With duration 1 a single chop uses the hatchet up: OnItemOutOfDuration carries its save,
        // no chopping tool remains, and the next interaction is refused with the tree still at 75.
        SavePropUtil.Ins.SetItemDuration(hatchet, 1f);
        object[] worn = null;
        Evt.Ins.AutoRegister(GameEvent.OnItemOutOfDuration.ToString(), obj => worn = (object[])obj, LandCrl.Ins.gameObject);
        GameObject tree = GameObject.Find("Tree");
        Interact(tree);
        Assert.Same(hatchet, worn[0]);
        Assert.Null(GameUtil.Ins.GetToolFromInventory(ToolType.Chopping));
        Interact(tree);
        Assert.Equal("Require Hatchet to harvest", Crl<Notice>.Ins.text.text);
        Assert.Equal(75, SavePropUtil.Ins.GetHP(SaveOf(tree)));
    }

    [Fact]
    public void TheLandComesBackFromTheMapSaveAfterARestart()
    {
        Boot();
        Give(ObjID.StoneHatchet);
        // Four chops fell the tree and opening the loot box rolls its loot; the storage is placed
        // directly.
        for (int i = 0; i < 4; i++) Interact(GameObject.Find("Tree"));
        Interact(GameObject.Find("LootBox"));
        List<SlotSave> loot = StorageCrl.Ins.listSlot;
        Place(ObjID.WoodStorage, new Vector3(20, 0, 0));
        EngineHost.Run(2f);

        // The second boot goes to the world map because a save now exists, so PlayerHome is loaded
        // explicitly to rebuild the land from the map save.
        EngineHost.Reset();
        Boot();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Const.SCENENAME_PLAYERHOME);
        EngineHost.Run(1f);
        Assert.Null(GameObject.Find("Tree"));
        Assert.NotNull(GameObject.Find("Rock"));
        GameObject storage = System.Array.Find(Object.FindObjectsOfType<LandObjCrl>(), l => l.objID == ObjID.WoodStorage).gameObject;
        Assert.Equal(new Vector3(20, 0, 0), storage.transform.position);
        Interact(GameObject.Find("LootBox"));
        // The loot box shows the same items and amounts as before the restart, so its roll was
        // saved, not repeated.
        Assert.Equal(loot.ConvertAll(s => s.ContentSave.objID + "x" + s.GetAmount()),
            StorageCrl.Ins.listSlot.ConvertAll(s => s.ContentSave.objID + "x" + s.GetAmount()));
    }
}
