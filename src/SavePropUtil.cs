/*
 * A lazily created singleton of accessors that read and write named entries on a PropertyContainer
 * or BaseSave, keyed by SaveProp enum names. Plain getters return a fallback when the key is
 * absent. Many getters instead create the entry on first read, seeded from a config or zero, and
 * store it so later reads and in-place changes use the same object. The matching setters fetch
 * that stored ACValue2 and call Set on it, so they expect the getter to have run first.
 */
using System.Collections.Generic;
using ZMCConst;
using UnityEngine;
public class SavePropUtil {

    private static SavePropUtil ins;
    /// <summary>
    /// The instance is created on first access and reused after that.
    /// </summary>
    public static SavePropUtil Ins {
        get {
            if (ins == null) {
                ins = new SavePropUtil();
            }
            return ins;
        }
    }

    /// <summary>
    /// On first call an empty list is created and stored, so items a caller adds to the returned
    /// list stay in the container.
    /// </summary>
    public List<ConfigProperty> GetListCfg(PropertyContainer propContainer) {
        List<ConfigProperty> cfgList = propContainer.Get<List<ConfigProperty>>(SaveProp.List_Config.ToString());
        if (cfgList == null) {
            cfgList = new List<ConfigProperty>();
            propContainer.AddUnique(SaveProp.List_Config.ToString(), cfgList);
        }
        return cfgList;
    }

    /// <summary>
    /// AddUnique is used only when the key is absent and Set only when it is present; the rotation
    /// and lost-limb setters below follow the same pattern.
    /// </summary>
    public void SetPosition(PropertyContainer prop, Vector3 position) {
        if (!prop.ContainKey(SaveProp.Position.ToString())) {
            prop.AddUnique(SaveProp.Position.ToString(), position);
        } else {
            prop.Set(SaveProp.Position.ToString(), position);
        }
    }

    public void SetRotation(PropertyContainer prop, Vector3 eulerAngles) {
        if (!prop.ContainKey(SaveProp.Rotation.ToString())) {
            prop.AddUnique(SaveProp.Rotation.ToString(), eulerAngles);
        } else {
            prop.Set(SaveProp.Rotation.ToString(), eulerAngles);
        }
    }

    public void SetZombieLostLimp(PropertyContainer prop, BodyPart bodyPart) {
        if (!prop.ContainKey(SaveProp.LostBodyPart.ToString())) {
            prop.AddUnique(SaveProp.LostBodyPart.ToString(), bodyPart);
        } else {
            prop.Set(SaveProp.LostBodyPart.ToString(), bodyPart);
        }
    }

    public BodyPart GetLostLimp(PropertyContainer prop) {
        return prop.Get<BodyPart>(SaveProp.LostBodyPart.ToString(), BodyPart.None);
    }

    public Vector3 GetPosition(PropertyContainer propContainer) {
        return propContainer.Get<Vector3>(SaveProp.Position.ToString(), Vector3.zero);
    }

    public Vector3 GetRotation(PropertyContainer propContainer) {
        return propContainer.Get<Vector3>(SaveProp.Rotation.ToString(), Vector3.zero);
    }

    public Vector3 GetScale(PropertyContainer propContainer) {
        // Falls back to Vector3.one rather than zero, so a missing scale means unit size.
        return propContainer.Get<Vector3>(SaveProp.Scale.ToString(), Vector3.one);
    }

    public ZombieAIType GetZombieAIType(PropertyContainer propContainer) {
        return propContainer.Get<ZombieAIType>(SaveProp.ZombieAIType.ToString(), ZombieAIType.None);
    }

    /// <summary>
    /// The branch uses the stored value, not key presence: a missing key and a stored None both
    /// read as None and take the AddUnique path.
    /// </summary>
    public void SetZombieAIType(PropertyContainer propContainer, ZombieAIType aiType) {
        ZombieAIType storedAIType = propContainer.Get<ZombieAIType>(SaveProp.ZombieAIType.ToString(), ZombieAIType.None);
        if (storedAIType == ZombieAIType.None) {
            propContainer.AddUnique(SaveProp.ZombieAIType.ToString(), aiType);
        } else {
            propContainer.Set(SaveProp.ZombieAIType.ToString(), aiType);
        }
    }

    /// <summary>
    /// Writes with Set directly, with no presence check.
    /// </summary>
    public void SetVarID(PropertyContainer propContainer, BuildVarID varID) {
        propContainer.Set(SaveProp.BuildVarID.ToString(), varID);
    }

    public BuildVarID GetVarID(PropertyContainer propContainer) {
        return propContainer.Get<BuildVarID>(SaveProp.BuildVarID.ToString(), BuildVarID.None);
    }

    /// <summary>
    /// Unlike the enum getters, no fallback value is passed here.
    /// </summary>
    public SlotConstraints GetSlotConstraints(PropertyContainer propContainer) {
        return propContainer.Get<SlotConstraints>(SaveProp.SlotConstraints.ToString());
    }

    /// <summary>
    /// The first read seeds HP with maxHP from the object's HPConfig and stores it, so a new object
    /// starts at full health, e.g. maxHP 100 gives 100.
    /// </summary>
    public int GetHP(BaseSave bs) {
        ACValue2 acHP = bs.Get<ACValue2>(SaveProp.ACInt_HP.ToString());
        if (acHP == null) {
            HPConfig hpCfg = GameUtil.Ins.GetCfg<HPConfig>(bs);
            acHP = ACValue2.Create(hpCfg.maxHP);
            bs.AddUnique(SaveProp.ACInt_HP.ToString(), acHP);
        }
        return acHP.Get<int>();
    }

    /// <summary>
    /// Changes the stored ACValue2 in place, so the entry must already exist, e.g. after GetHP.
    /// </summary>
    public void SetHP(BaseSave bs, int hp) {
        ACValue2 acHp = bs.Get<ACValue2>(SaveProp.ACInt_HP.ToString());
        acHp.Set(hp);
    }

    /// <summary>
    /// Same lazy seeding as GetHP, using maxDuration from the object's DurationCfg.
    /// </summary>
    public float GetItemDuration(BaseSave bs) {
        ACValue2 acFloat = bs.Get<ACValue2>(SaveProp.ACFloat_Duration.ToString());
        if (acFloat == null) {
            DurationCfg durationCfg = GameUtil.Ins.GetCfg<DurationCfg>(bs);
            acFloat = ACValue2.Create(durationCfg.maxDuration);
            bs.AddUnique(SaveProp.ACFloat_Duration.ToString(), acFloat);
        }
        return acFloat.Get<float>();
    }

    public void SetItemDuration(BaseSave bs, float duration) {
        ACValue2 acFloat = bs.Get<ACValue2>(SaveProp.ACFloat_Duration.ToString());
        acFloat.Set(duration);
    }

    /// <summary>
    /// The vehicle slot is created with no constraints, so it accepts any item.
    /// </summary>
    public SlotSave GetVehicleSlot(PropertyContainer propContainer) {
        SlotSave slotSave = propContainer.Get<SlotSave>(SaveProp.VehicleSlot.ToString());
        if (slotSave == null) {
            slotSave = SlotSave.Create();
            propContainer.AddUnique(SaveProp.VehicleSlot.ToString(), slotSave);
        }
        return slotSave;
    }

    /// <summary>
    /// Fuel starts at 0 on first read.
    /// </summary>
    public int GetVehicleFuel(PropertyContainer propContainer) {
        ACValue2 acValue = propContainer.Get<ACValue2>(SaveProp.ACInt_VehicleFuel.ToString());
        if (acValue == null) {
            acValue = ACValue2.Create(0);
            propContainer.AddUnique(SaveProp.ACInt_VehicleFuel.ToString(), acValue);
        }
        return acValue.Get<int>();
    }

    public void SetVehicleFuel(PropertyContainer propContainer, int value) {
        ACValue2 acValue = propContainer.Get<ACValue2>(SaveProp.ACInt_VehicleFuel.ToString());
        acValue.Set(value);
    }

    /// <summary>
    /// Built once from config: the finalize config's finalizeID selects a DetailInfoCfg, and each
    /// build material gets one slot whose content is a new BaseSave of that material's objID.
    /// Amounts start at 0. Three materials give three slots.
    /// </summary>
    public List<SlotSave> GetListFinalizedSlot(BaseSave bs) {
        List<SlotSave> listSlot = bs.Get<List<SlotSave>>(SaveProp.List_FinalizeSlot.ToString());
        if (listSlot == null) {
            FinalizeCfg finalize = GameUtil.Ins.GetCfg<FinalizeCfg>(bs);
            DetailInfoCfg buildingDetailInfoCfg = GameUtil.Ins.GetCfg<DetailInfoCfg>(finalize.finalizeID);
            listSlot = new List<SlotSave>();
            for (int i = 0; i < buildingDetailInfoCfg.listBuildMaterials.Count; i++) {
                ResourcePack resPack = buildingDetailInfoCfg.listBuildMaterials[i];
                SlotSave slotSave = SlotSave.Create();
                slotSave.ContentSave = new BaseSave(resPack.objID);
                listSlot.Add(slotSave);
            }
            bs.AddUnique(SaveProp.List_FinalizeSlot.ToString(), listSlot);
        }
        return listSlot;
    }

    /// <summary>
    /// Creates storageHold empty slots on first read; e.g. 4 gives four slots. A hold of 0 stores
    /// an empty list, which is not rebuilt later because it is no longer null.
    /// </summary>
    public List<SlotSave> GetListStorageSlot(BaseSave bs) {
        List<SlotSave> listSlot = bs.Get<List<SlotSave>>(SaveProp.ListStorageSlot.ToString());
        if (listSlot == null) {
            StorageCfg storageCfg = GameUtil.Ins.GetCfg<StorageCfg>(bs);
            listSlot = new List<SlotSave>();
            for (int i = 0; i < storageCfg.storageHold; i++) {
                SlotSave slotSave = SlotSave.Create();
                listSlot.Add(slotSave);
            }
            bs.AddUnique(SaveProp.ListStorageSlot.ToString(), listSlot);
        }
        return listSlot;
    }

    public bool IsLootOpened(PropertyContainer prop) {
        return prop.Get<bool>(SaveProp.Bool_IsLootOpened.ToString(), false);
    }

    public void SetLootOpened(PropertyContainer prop, bool value) {
        prop.Set(SaveProp.Bool_IsLootOpened.ToString(), value);
    }

    /// <summary>
    /// Loot is rolled once from SpawnSettings for this objID, adding each spawned item with amount
    /// 1, and then stored, so later reads return the same loot instead of a new roll.
    /// </summary>
    public List<SlotSave> GetListLootSlot(BaseSave bs) {
        List<SlotSave> listSlot = bs.Get<List<SlotSave>>(SaveProp.ListLootSlot.ToString());
        if (listSlot == null) {
            listSlot = new List<SlotSave>();
            foreach (BaseSave lootBS in SpawnSettings.Ins.SpawnItem(bs.objID)) {
                GameUtil.Ins.AddToListSlot(lootBS, 1, listSlot);
            }
            bs.AddUnique(SaveProp.ListLootSlot.ToString(), listSlot);
        }
        return listSlot;
    }

    public Recipe GetProductionRecipe(PropertyContainer prop) {
        return prop.Get<Recipe>(SaveProp.LastRecipe.ToString());
    }

    public void SetProductionRecipe(PropertyContainer prop, Recipe recipe) {
        prop.Set(SaveProp.LastRecipe.ToString(), recipe);
    }

    /// <summary>
    /// Calls Set on the stored value, so GetLastTime must have created the entry first.
    /// </summary>
    public void SetLastTime(PropertyContainer prop, long value) {
        ACValue2 time = prop.Get<ACValue2>(SaveProp.ACLong_LastTime.ToString());
        time.Set(value);
    }

    /// <summary>
    /// The first read stores 0 through Set rather than AddUnique.
    /// </summary>
    public long GetLastTime(PropertyContainer prop) {
        ACValue2 time = prop.Get<ACValue2>(SaveProp.ACLong_LastTime.ToString());
        if (time == null) {
            time = ACValue2.Create(0L);
            prop.Set(SaveProp.ACLong_LastTime.ToString(), time);
        }
        return time.Get<long>();
    }

    public ObjID GetProductionFuelID(BaseSave bs) {
        return bs.Get<ObjID>(SaveProp.Enum_FuelID.ToString(), ObjID.None);
    }

    public void SetProductionFuelID(BaseSave bs, ObjID fuelID) {
        bs.Set(SaveProp.Enum_FuelID.ToString(), fuelID);
    }

    public void SetFuelBuffering(BaseSave bs, int value) {
        ACValue2 buffering = bs.Get<ACValue2>(SaveProp.ACInt_Fuel_Buffering.ToString());
        buffering.Set(value);
    }

    /// <summary>
    /// The entry is created only when the production config uses fuel; otherwise 0 is returned
    /// without storing anything, so SetFuelBuffering needs a prior read on a fuel-using object.
    /// </summary>
    public int GetProductionFuelBuffering(BaseSave bs) {
        ACValue2 buffering = bs.Get<ACValue2>(SaveProp.ACInt_Fuel_Buffering.ToString());
        if (buffering == null) {
            if (GameUtil.Ins.GetCfg<ProductionCfg>(bs).IsUseFuel()) {
                buffering = ACValue2.Create(0);
                bs.Set(SaveProp.ACInt_Fuel_Buffering.ToString(), buffering);
                return 0;
            }
        } else {
            return buffering.Get<int>();
        }
        return 0;
    }

    /// <summary>
    /// Returns null when nothing is stored and the production config does not use fuel, so callers
    /// must handle a missing fuel slot.
    /// </summary>
    public SlotSave GetProductionFuelSlot(BaseSave bs) {
        SlotSave slot = bs.Get<SlotSave>(SaveProp.FuelSlot.ToString());
        if (slot == null) {
            ProductionCfg cfg = GameUtil.Ins.GetCfg<ProductionCfg>(bs);
            if (cfg.IsUseFuel()) {
                slot = SlotSave.Create();
                bs.AddUnique(SaveProp.FuelSlot.ToString(), slot);
            }
        }
        return slot;
    }

    /// <summary>
    /// Accumulated output time starts at 0 and is stored through Set on first read.
    /// </summary>
    public int GetProductionOutputAccumTime(BaseSave bs) {
        ACValue2 acValue = bs.Get<ACValue2>(SaveProp.ACInt_OutputAccumTime.ToString());
        if (acValue == null) {
            acValue = ACValue2.Create(0);
            bs.Set(SaveProp.ACInt_OutputAccumTime.ToString(), acValue);
        }
        return acValue.Get<int>();
    }

    public void SetProductionOutputAccumTime(BaseSave bs, int value) {
        ACValue2 acValue = bs.Get<ACValue2>(SaveProp.ACInt_OutputAccumTime.ToString());
        acValue.Set(value);
    }

    /// <summary>
    /// This overload creates the output slot on first read. A BaseSave-typed argument selects it
    /// over the read-only PropertyContainer overload below.
    /// </summary>
    public SlotSave GetProductionOutputSlot(BaseSave bs) {
        SlotSave slot = bs.Get<SlotSave>(SaveProp.OutputSlot.ToString());
        if (slot == null) {
            slot = SlotSave.Create();
            bs.AddUnique(SaveProp.OutputSlot.ToString(), slot);
        }
        return slot;
    }

    /// <summary>
    /// Creates one empty input slot per recipe slot reported by GetMaxRecipeSlot.
    /// </summary>
    public List<SlotSave> GetListProductionInputSlot(BaseSave bs) {
        List<SlotSave> listSlot = bs.Get<List<SlotSave>>(SaveProp.ListProductionInputSlot.ToString());
        if (listSlot == null) {
            ProductionCfg cfg = GameUtil.Ins.GetCfg<ProductionCfg>(bs);
            listSlot = new List<SlotSave>();
            int maxInputSlot = cfg.GetMaxRecipeSlot();
            for (int i = 0; i < maxInputSlot; i++) {
                listSlot.Add(SlotSave.Create());
            }
            bs.AddUnique(SaveProp.ListProductionInputSlot.ToString(), listSlot);
        }
        return listSlot;
    }

    /// <summary>
    /// Reads only, without creating the slot.
    /// </summary>
    public SlotSave GetProductionOutputSlot(PropertyContainer propContainer) {
        return propContainer.Get<SlotSave>(SaveProp.OutputSlot.ToString());
    }

    /// <summary>
    /// Writes with AddUnique only, without a Set branch for an existing key.
    /// </summary>
    public void SetReplaceObjID(PropertyContainer propContainer, ObjID objID) {
        propContainer.AddUnique(SaveProp.Enum_ReplaceObjID.ToString(), objID);
    }

    public ObjID GetReplaceObjID(PropertyContainer propContainer) {
        return propContainer.Get<ObjID>(SaveProp.Enum_ReplaceObjID.ToString(), ObjID.None);
    }
}
